using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
	/// <summary>
	/// Thrown when a resource of that name already exists (409).
	/// </summary>
	public class ResourceAlreadyExistsException : Exception
	{
		public ResourceAlreadyExistsException()
		{
		}

		public ResourceAlreadyExistsException(string message) : base(message)
		{
		}

		public ResourceAlreadyExistsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
