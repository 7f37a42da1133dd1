/*
 * Exception type for a failed presentation completion, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	[Serializable]
	public class CompletePresentationFailedException : Exception
	{
		public CompletePresentationFailedException()
		{
		}

		public CompletePresentationFailedException(string message)
			: base(message)
		{
		}

		public CompletePresentationFailedException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
