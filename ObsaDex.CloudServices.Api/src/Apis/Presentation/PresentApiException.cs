/*
 * The base exception for these API clients; the credential, service-unavailable and
 * unauthorized-user exceptions derive from it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class PresentApiException : Exception
	{
		public PresentApiException()
		{
		}

		public PresentApiException(string message) : base(message)
		{
		}

		public PresentApiException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
