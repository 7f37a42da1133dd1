/*
 * Both overloads await a token from the provider, add it as the Authorization header and then run
 * RestSharp's ExecuteTaskAsync. The generic overload also has RestSharp deserialize the body into
 * T.
 */
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.RestSharp
{
	/// <summary>
	/// Sends a request with the provider's access token as a bearer token.
	/// </summary>
	public static class RestClientExtensions
	{
		public static async Task<IRestResponse> AuthenticateAndExecuteTaskAsync(this IRestClient client,
			IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider)
		{
			await AddBearerTokenAsync(request, accessTokenProvider).ConfigureAwait(false);
			return await client.ExecuteTaskAsync(request).ConfigureAwait(false);
		}

		public static async Task<IRestResponse<T>> AuthenticateAndExecuteTaskAsync<T>(this IRestClient client,
			IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider)
		{
			await AddBearerTokenAsync(request, accessTokenProvider).ConfigureAwait(false);
			return await client.ExecuteTaskAsync<T>(request).ConfigureAwait(false);
		}

		private static async Task AddBearerTokenAsync(IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider)
		{
			// A token is requested on every call, so any caching or refresh is left to the
			// provider. A null token throws on the next line.
			var token = await accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
			request.AddHeader("Authorization", "Bearer " + token.AccessToken);
		}
	}
}
