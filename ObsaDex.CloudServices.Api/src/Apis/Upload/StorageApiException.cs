/*
 * Base type for storage API errors; the invalid-file and request-format exceptions derive from it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class StorageApiException : Exception
	{
		public StorageApiException() { }
		public StorageApiException(string message) : base(message) { }
		public StorageApiException(string message, Exception inner) : base(message, inner) { }
	}

}
