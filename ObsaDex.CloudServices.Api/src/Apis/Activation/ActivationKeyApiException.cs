/*
 * Raised by ActivationKeyApi on a 403 response or unparsable key listing; it adds only the
 * standard constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class ActivationKeyApiException : Exception
	{
		public ActivationKeyApiException()
		{
		}

		public ActivationKeyApiException( string message )
				: base( message )
		{
		}

		public ActivationKeyApiException( string message, Exception inner )
				: base( message, inner )
		{
		}
	}
}
