/*
 * Exchanges a one-time sign-in token for an access token. It sends a POST form with the
 * signin_token grant type, the client credentials and any configured scopes to the inherited token
 * path on the STS. The response is passed to the inherited error check and then converted into an
 * access token. After one successful fetch the stored sign-in token is discarded.
 */
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using RestSharp.Extensions;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Provides access tokens using a sign-in token.
    /// </summary>
    public class SignInTokenCredentialTokenProvider : AbstractTokenProvider
    {
        protected IRestClient _restClient;
        private string _signInToken;

        public SignInTokenCredentialTokenProvider(string signInToken, AccessTokenRequestConfig config)
            : base(config)
        {

            _signInToken = signInToken;
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }

        protected async Task<ObsaDexAccessToken> GetObsaDexAccessTokenWithSignInTokenAsync(string signInToken)
        {
            var response = await _restClient.ExecuteTaskAsync(GetRequest(signInToken)).ConfigureAwait(false);

            // No user identifier is available for this grant, so null is passed to the shared
            // error check.
            HandleErrorsFromResponse(response, null);

            return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
        }

        private RestRequest GetRequest(string signInToken)
        {
            // Uses the inherited path field as it stands, because this class does not set it.
            var request = new RestRequest(_accessTokenPath, Method.POST);

            request.AddParameter("grant_type", "signin_token");
            request.AddParameter("signin_token", signInToken);
            request.AddParameter("client_id", _clientId);
            // The secret is added even when it is blank, unlike the password-credential provider.
            request.AddParameter("client_secret", _clientSecret);
            
            if (_scopes.Any())
            {
                request.AddParameter("scope", string.Join(",", _scopes));
            }

            return request;
        }

        protected override async Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            var token = await GetObsaDexAccessTokenWithSignInTokenAsync(_signInToken).ConfigureAwait(false);
            // Cleared only after the await succeeds, so if the request throws, the token is kept
            // and a retry sends it again; after a success, later calls pass null.
            _signInToken = null; // clear sign in token after use
            return token;
        }
    }
}
