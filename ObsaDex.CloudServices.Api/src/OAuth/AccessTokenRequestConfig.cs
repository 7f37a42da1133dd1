using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   What a token provider needs to ask the STS for an access token.
    /// </summary>
    public class AccessTokenRequestConfig
    {
        public string StsBaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public IEnumerable<string> Scopes { get; set; }
        public Uri RedirectUri { get; set; }
    }
}
