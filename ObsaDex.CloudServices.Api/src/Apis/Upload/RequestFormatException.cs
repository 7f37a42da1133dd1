/*
 * FileMetadataApi raises this for a 422 Unprocessable Entity status; it is a StorageApiException
 * subtype.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class RequestFormatException : StorageApiException
	{
		public RequestFormatException() { }
		public RequestFormatException(string message) : base(message) { }
		public RequestFormatException(string message, Exception inner) : base(message, inner) { }
	}
}
