using System;

namespace ObsaDex.CloudServices.Api.SystemExtensions
{
	public static class UriExtensions
	{
		/// <summary>
		/// "scheme://host[:port]": the address without its path and without a trailing slash.
		/// </summary>
		public static string GetBaseUri(this Uri uri)
		{
			return uri.GetLeftPart(UriPartial.Authority);
		}
	}
}
