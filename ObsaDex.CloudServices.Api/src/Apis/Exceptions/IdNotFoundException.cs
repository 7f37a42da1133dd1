using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
	/// <summary>
	/// Thrown when an id is not known to the service.
	/// </summary>
	public class IdNotFoundException : Exception
	{
		public IdNotFoundException()
		{
		}

		public IdNotFoundException(string message) : base(message)
		{
		}

		public IdNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
