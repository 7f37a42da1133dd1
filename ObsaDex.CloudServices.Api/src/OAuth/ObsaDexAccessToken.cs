namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   A clientId, accessToken pair with extra metadata that is used to identify a user or client.&nbsp;ClientIds
    ///   are used to identify a platform. The access token <em>should</em> be the only thing you need to identify your
    ///   user in service calls.
    /// </summary>
    public class ObsaDexAccessToken : ObsaDexPublicClientSafeAccessToken
    {
        public ObsaDexAccessToken()
            : base()
        { }

        /// <summary>Gets/sets a refresh token that may be used to get a new access token. May be <c>null</c>.</summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// Copies every field except RefreshToken, so the refresh token never reaches the
        /// public-client copy.
        /// </summary>
        public ObsaDexPublicClientSafeAccessToken ToPublicClientSafeAccessToken()
        {
            // Refuses the copy for a scope that is not client-safe, so a broader token is never
            // handed out.
            if (!ApiScopes.IsClientSafeScope(Scope))
            {
                throw new InvalidScopeException("Attempted to make client-safe access token with non-client-safe scope " + Scope);
            }
            return new ObsaDexPublicClientSafeAccessToken
                {
                    AccessToken = AccessToken,
                    CreationTime = CreationTime,
                    DisplayName = DisplayName,
                    EmailAddress = EmailAddress,
                    ExpiresIn = ExpiresIn,
                    IsActivated = IsActivated,
                    Scope = Scope,
                    ObsadexId = ObsadexId,
                    TokenType = TokenType
                };

        }
    }
}
