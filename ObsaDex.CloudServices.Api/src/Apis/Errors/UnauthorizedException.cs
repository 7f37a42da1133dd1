using System;

namespace ObsaDex.CloudServices.Api.Apis.Errors
{
	/// <summary>
	/// Thrown when a service refuses the caller's token (401, or 403 where a service means that).
	/// </summary>
	public class UnauthorizedException : Exception
	{
		public UnauthorizedException()
		{
		}

		public UnauthorizedException(string message) : base(message)
		{
		}

		public UnauthorizedException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
