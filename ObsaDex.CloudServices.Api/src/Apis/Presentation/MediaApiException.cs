using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	/// <summary>
	/// Thrown by MediaApi when the service answers with a status other than the one expected.
	/// </summary>
	public class MediaApiException : PresentApiException
	{
		public MediaApiException()
		{
		}

		public MediaApiException(string message) : base(message)
		{
		}

		public MediaApiException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
