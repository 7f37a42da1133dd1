using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
	/// <summary>
	/// Thrown when the caller may not do what it asked (403).
	/// </summary>
	public class ForbiddenException : Exception
	{
		public ForbiddenException()
		{
		}

		public ForbiddenException(string message) : base(message)
		{
		}

		public ForbiddenException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
