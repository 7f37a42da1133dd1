/*
 * A PresentApiException subtype for credential failures, with the usual three constructors
 * forwarding to the base.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class InvalidCredentialsException : PresentApiException
	{
		public InvalidCredentialsException()
		{
		}

		public InvalidCredentialsException(string message) : base(message)
		{
		}

		public InvalidCredentialsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
