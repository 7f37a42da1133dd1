using System;
using RestSharp;

namespace ObsaDex.CloudServices.Api.RestSharp
{
	/// <summary>
	/// Builds the rest clients that the service clients send their requests through.
	/// </summary>
	public static class RestClientFactory
	{
		public static IRestClient Create(string baseUrl)
		{
			return new RestClient(baseUrl);
		}

		public static IRestClient Create(Uri baseUri)
		{
			return new RestClient(baseUri);
		}
	}
}
