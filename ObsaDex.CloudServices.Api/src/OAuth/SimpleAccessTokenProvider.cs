/*
 * Exchanges an authorization code for an access token. The constructor keeps the code and the
 * configured redirect URI and creates a REST client for the STS base URL. A fetch sends an
 * authorization_code grant POST to the inherited token path, runs the inherited error check, and
 * converts the body into an access token. The code is discarded after the first successful fetch.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using RestSharp.Extensions;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Provides access tokens using an Auth Code as documented in the spec.
    /// </summary>
    public class SimpleAccessTokenProvider : AbstractTokenProvider
    {
        protected readonly Uri _redirectUrl;
        protected IRestClient _restClient;
        private string _authCode;

        public SimpleAccessTokenProvider(string authCode, AccessTokenRequestConfig config)
            : base(config)
        {
            _authCode = authCode;
            // Stored once from the configuration; if it is null, building a request throws a
            // NullReferenceException when the absolute URI is read.
            _redirectUrl = config.RedirectUri;
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }


        protected async Task<ObsaDexAccessToken> GetObsaDexAccessTokenWithAuthCodeAsync(string authCode)
        {
            var response = await _restClient.ExecuteTaskAsync(GetRequest(authCode)).ConfigureAwait(false);

            HandleErrorsFromResponse(response, null);

            return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
        }

        private RestRequest GetRequest(string authCode)
        {
            var request = new RestRequest(_accessTokenPath, Method.POST);

            request.AddParameter("code", authCode);
            request.AddParameter("client_id", _clientId);
            request.AddParameter("client_secret", _clientSecret);
            request.AddParameter("grant_type", "authorization_code");
            // The absolute form of the URI is sent, so a relative URI would throw here.
            request.AddParameter("redirect_uri", _redirectUrl.AbsoluteUri);
            // Scopes are added only when the list has at least one entry, and they are joined with
            // commas.
            if (_scopes.Any())
            {
                request.AddParameter("scope", string.Join(",", _scopes));
            }

            return request;
        }

        protected override async Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            var token = await GetObsaDexAccessTokenWithAuthCodeAsync(_authCode).ConfigureAwait(false);
            // Cleared only after a successful exchange, so a failed request keeps the code for a
            // retry; after success, later calls pass null as the code.
            _authCode = null; // clear authcode on use
            return token;
        }
    }
}
