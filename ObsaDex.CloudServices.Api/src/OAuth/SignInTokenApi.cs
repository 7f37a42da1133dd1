/*
 * Requests sign-in tokens from the STS with POST calls that carry credentials from the supplied
 * access token provider. The REST client's base URL already ends with the OAuth version prefix, so
 * each request only names SignInToken as its resource. Both public operations send the same
 * request, and the domain-restricted one adds form flags to it. Every response goes through one
 * status check before its deserialized data is returned: 403 becomes an UnauthorizedException, and
 * any status other than 201 Created becomes an UnexpectedServerResponseException.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Java parity: We've abstracted away the web request to talk to the API to a class just so it can
    ///   Be mocked.  This is necessary since RestSharp is an external library. It's also nice just to
    ///   feel safe in the application's usage since tests provide coverage.
    /// </summary>
    public class SignInTokenApi : ISignInTokenApi
    {
        private const string SignInTokenPath = "SignInToken";
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly IRestClient _restClient;

        public SignInTokenApi(IOauth2AccessTokenProvider accesstokenProvider, string stsBaseUrl)
        {
            _accessTokenProvider = accesstokenProvider;
            // The version prefix is appended here, so the SignInToken resource resolves to the
            // base URL plus prefix plus SignInToken.
            _restClient = RestClientFactory.Create(stsBaseUrl + OAuthConstants.OAuthVersionPath);
        }

        public async Task<ObsaDexSignInToken> GetSignInTokenAsync()
        {
            var request = new RestRequest {Resource = SignInTokenPath, Method = Method.POST};
            var response =
                await _restClient.AuthenticateAndExecuteTaskAsync<ObsaDexSignInToken>(request, _accessTokenProvider).ConfigureAwait(false);

            // Runs before the data is returned, so a caller never receives a deserialized body
            // from a failed call.
            HandleErrorsFromResponse(response);

            return response.Data;
        }

        public Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync()
        {
            // An empty restriction fails the blank check in the overload below, so only the
            // domain-restricted flag is sent.
            return GetDomainRestrictedSigninTokenAsync(string.Empty);
        }

        public async Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync(string sessionAuthorizationRestriction)
        {
            var request = new RestRequest {Resource = SignInTokenPath, Method = Method.POST};
            // The flag is always added, whatever the restriction argument holds.
            request.AddParameter("domain_restricted_session", "true");
            // A null, empty or whitespace restriction is left out of the request.
            if (!string.IsNullOrWhiteSpace(sessionAuthorizationRestriction))
            {
                request.AddParameter("session_authorization_restriction", sessionAuthorizationRestriction);
            }

            var response =
                await _restClient.AuthenticateAndExecuteTaskAsync<ObsaDexSignInToken>(request, _accessTokenProvider).ConfigureAwait(false);
            HandleErrorsFromResponse(response);

            return response.Data;    
        }

        protected static void HandleErrorsFromResponse(IRestResponse response)
        {
            // Forbidden is checked first so that it throws its own exception type rather than the
            // generic one below.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new UnauthorizedException("Server returned a forbidden status code to SignInToken call.");
            }

            // Only 201 Created counts as success; for example, a 200 OK response still throws
            // here.
            if (response.StatusCode != HttpStatusCode.Created)
            {
                throw new UnexpectedServerResponseException(
                    string.Format("Server returned unexpected status code of {0} to SignInToken call.",
                                  response.StatusCode), response);
            }
        }
    }
}
