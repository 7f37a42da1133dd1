/*
 * A PresentApiException subtype that GroupApi and UserApi throw on a 401, and GroupApi also throws
 * on a 403.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class UnauthorizedUserException : PresentApiException
	{
		public UnauthorizedUserException()
		{
		}

		public UnauthorizedUserException(string message) : base(message)
		{
		}

		public UnauthorizedUserException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
