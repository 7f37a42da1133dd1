using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   An access token and what the STS told about its user, without anything a public client
    ///   must not hold.
    /// </summary>
    public class ObsaDexPublicClientSafeAccessToken
    {
        public string AccessToken { get; set; }
        public string TokenType { get; set; }
        /// <summary>Seconds from CreationTime until the token expires.</summary>
        public int ExpiresIn { get; set; }
        /// <summary>When the token was received, in UTC.</summary>
        public DateTime CreationTime { get; set; }
        public string Scope { get; set; }
        public string ObsadexId { get; set; }
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
        public bool IsActivated { get; set; }
    }
}
