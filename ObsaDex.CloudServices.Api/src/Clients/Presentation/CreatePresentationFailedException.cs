/*
 * Exception type for a failed presentation creation, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	[Serializable]
	public class CreatePresentationFailedException : Exception
	{
		public CreatePresentationFailedException()
		{
		}

		public CreatePresentationFailedException(string message)
			: base(message)
		{
		}

		public CreatePresentationFailedException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
