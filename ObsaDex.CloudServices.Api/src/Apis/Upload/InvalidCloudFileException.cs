/*
 * Derives from StorageApiException, so handlers catching the base type also catch it; it adds no
 * data.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class InvalidCloudFileException : StorageApiException
	{
		public InvalidCloudFileException() { }
		public InvalidCloudFileException(string message) : base(message) { }
		public InvalidCloudFileException(string message, Exception inner) : base(message, inner) { }
	}
}
