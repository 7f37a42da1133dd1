using System;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	/// <summary>
	/// Thrown when a thumbnail request fails with a status that has no exception of its own.
	/// </summary>
	public class ThumbnailApiException : StorageApiException
	{
		public ThumbnailApiException() { }
		public ThumbnailApiException(string message) : base(message) { }
		public ThumbnailApiException(string message, Exception inner) : base(message, inner) { }
	}
}
