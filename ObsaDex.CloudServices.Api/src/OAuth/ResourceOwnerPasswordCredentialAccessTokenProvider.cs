/*
 * Exchanges a user's email and password for an access token. The constructor builds a REST client
 * for the STS base URL taken from the configuration. When the base class asks for a token, the
 * request is sent as a password-grant POST, the response is passed with the email to the inherited
 * error check, and the body is converted into an access token.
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
    ///   Provides access tokens using the Resource Owner Password Credential flow as documented in the spec.
    /// </summary>
    public class ResourceOwnerPasswordCredentialAccessTokenProvider : AbstractTokenProvider
    {
        private readonly string _email;
        private readonly string _password;
        internal IRestClient _restClient;

        public ResourceOwnerPasswordCredentialAccessTokenProvider(AccessTokenRequestConfig config, string email,
                                                                  string password)
            : base(config)
        {
            _email = email;
            _password = password;
            // The client is bound to the STS base URL only; the request path is set per request in
            // GetRequest.
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }

        protected override async Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            var response = await _restClient.ExecuteTaskAsync(GetRequest()).ConfigureAwait(false);

            // The response is checked before it is parsed, and the email is passed to the check
            // along with it.
            HandleErrorsFromResponse(response, _email);

            return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
        }

        private RestRequest GetRequest()
        {
            // Writes the inherited path field on every call, so after the first request the shared
            // state holds the version prefix followed by Token.
            _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";

            var request = new RestRequest(_accessTokenPath, Method.POST);

            request.AddParameter("client_id", _clientId);
            // The secret is sent only when it is not null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(_clientSecret))
            {
                request.AddParameter("client_secret", _clientSecret);
            }
            request.AddParameter("username", _email);
            request.AddParameter("password", _password);
            if (_scopes.Any())
            {
                // Scopes are joined with commas, so a scope list of read and write is sent as
                // "read,write".
                request.AddParameter("scope", string.Join(",", _scopes));
            }
            request.AddParameter("grant_type", "password");

            return request;
        }

    }
}
