namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   A one-time token that SignInTokenCredentialTokenProvider exchanges for an access token.
    /// </summary>
    public class ObsaDexSignInToken
    {
        public string SignInToken { get; set; }
        /// <summary>Seconds until the sign-in token expires.</summary>
        public int ExpiresIn { get; set; }
    }
}
