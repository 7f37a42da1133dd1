using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Exception thrown when the STS does not give an access token.
    /// </summary>
    public class AccessTokenRequestFailedException : Exception
    {
        public AccessTokenRequestFailedException() { }
        public AccessTokenRequestFailedException(string message) : base(message) { }

        public AccessTokenRequestFailedException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
