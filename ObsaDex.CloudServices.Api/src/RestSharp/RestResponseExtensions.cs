using RestSharp;

namespace ObsaDex.CloudServices.Api.RestSharp
{
	/// <summary>
	/// Reads a response's body and describes a failed response for exception messages.
	/// </summary>
	public static class RestResponseExtensions
	{
		/// <summary>
		/// The body text; "" when there is none, never null.
		/// </summary>
		public static string Content(this IRestResponse response)
		{
			return response.Content ?? string.Empty;
		}

		/// <summary>
		/// One line with the status code, its description, the body and any transport error.
		/// </summary>
		public static string ToErrorString(this IRestResponse response)
		{
			var error = string.Format("Status code: {0} ({1} {2}), content: {3}", (int)response.StatusCode,
				response.StatusCode, response.StatusDescription, Content(response));
			return response.ErrorException == null ? error : error + ", error: " + response.ErrorMessage;
		}
	}
}
