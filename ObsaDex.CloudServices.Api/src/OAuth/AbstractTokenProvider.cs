using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RestSharp;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Base of the token providers: keeps the fetched token until it expires, so every call in
    ///   between gets the same one.
    /// </summary>
    public abstract class AbstractTokenProvider : IOauth2AccessTokenProvider
    {
        protected readonly string _stsBaseUrl;
        protected readonly string _clientId;
        protected readonly string _clientSecret;
        protected readonly string[] _scopes;
        protected string _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";

        private readonly object _lock = new object();
        private Task<ObsaDexAccessToken> _tokenTask;

        protected AbstractTokenProvider(AccessTokenRequestConfig config)
        {
            _stsBaseUrl = config.StsBaseUrl;
            _clientId = config.ClientId;
            _clientSecret = config.ClientSecret;
            _scopes = (config.Scopes ?? Enumerable.Empty<string>()).ToArray();
        }

        protected abstract Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync();

        /// <summary>
        ///   The cached token until CreationTime + ExpiresIn has passed, then a new one. Callers that
        ///   ask at the same time share one fetch; a failed fetch is not kept.
        /// </summary>
        public async Task<ObsaDexAccessToken> GetAccessTokenAsync()
        {
            Task<ObsaDexAccessToken> tokenTask;
            lock (_lock)
            {
                if (_tokenTask == null || _tokenTask.IsFaulted || _tokenTask.IsCanceled ||
                    (_tokenTask.Status == TaskStatus.RanToCompletion && IsExpired(_tokenTask.Result)))
                {
                    _tokenTask = GetObsaDexAccessTokenAsync();
                }
                tokenTask = _tokenTask;
            }
            return await tokenTask.ConfigureAwait(false);
        }

        private static bool IsExpired(ObsaDexAccessToken token)
        {
            return DateTime.UtcNow >= token.CreationTime.AddSeconds(token.ExpiresIn);
        }

        /// <summary>
        ///   Passes a 200; maps an "invalid_grant" or "invalid_scope" error body to its exception, and
        ///   anything else to AccessTokenRequestFailedException.
        /// </summary>
        protected void HandleErrorsFromResponse(IRestResponse response, string email)
        {
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return;
            }

            var message = string.Format("Access token request{0} failed. {1}",
                                        email == null ? string.Empty : " for " + email, response.ToErrorString());
            string error = null;
            try
            {
                error = (string)JObject.Parse(response.Content())["error"];
            }
            catch (Exception)
            {
                // Not a JSON error body: reported below as a plain failure.
            }

            switch (error)
            {
                case "invalid_grant":
                    throw new InvalidGrantException(message);
                case "invalid_scope":
                    throw new InvalidScopeException(message);
                default:
                    throw new AccessTokenRequestFailedException(message);
            }
        }
    }
}
