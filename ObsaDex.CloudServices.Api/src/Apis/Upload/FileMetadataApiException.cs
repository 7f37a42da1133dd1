/*
 * Raised by FileMetadataApi for a status that has no more specific exception and is not expected.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class FileMetadataApiException : Exception
	{
		public FileMetadataApiException() { }
		public FileMetadataApiException(string message) : base(message) { }
		public FileMetadataApiException(string message, Exception inner) : base(message, inner) { }
	}

}
