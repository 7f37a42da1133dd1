using System.Net;

namespace ObsaDex.CloudServices.Api
{
	/// <summary>
	/// Additional WebDAV status codes not already enumerated in HttpStatusCode.
	/// </summary>
	public static class WebDAVStatusCodes
	{
		/// <summary>
		/// The casts make these constants, so they can serve as switch case labels on
		/// HttpStatusCode.
		/// </summary>
		public const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;
		public const HttpStatusCode TooManyRequests = (HttpStatusCode)429;
	}
}
