/*
 * A PresentApiException subtype for an unavailable service, with the three standard constructors
 * passing message and inner exception to the base.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class ServiceUnavailableException : PresentApiException
	{
		public ServiceUnavailableException()
		{
		}

		public ServiceUnavailableException(string message) : base(message)
		{
		}

		public ServiceUnavailableException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
