using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
	/// <summary>
	/// Thrown when the addressed resource does not exist (404).
	/// </summary>
	public class ResourceDoesNotExistException : Exception
	{
		public ResourceDoesNotExistException()
		{
		}

		public ResourceDoesNotExistException(string message) : base(message)
		{
		}

		public ResourceDoesNotExistException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
