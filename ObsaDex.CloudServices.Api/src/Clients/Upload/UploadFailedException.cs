/*
 * Exception type for failed uploads, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	[Serializable]
	public class UploadFailedException : Exception
	{
		public UploadFailedException()
		{
		}

		public UploadFailedException(string message)
			: base(message)
		{
		}

		public UploadFailedException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
