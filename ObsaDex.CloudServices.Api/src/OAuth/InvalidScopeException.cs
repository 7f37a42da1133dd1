using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Exception thrown when an error of invalid scope in OAuth.
    /// </summary>
    public class InvalidScopeException : AccessTokenRequestFailedException
    {
        /// <summary>
        /// Thrown when a scope is rejected, including when a client-safe copy is asked for a
        /// non-client-safe scope.
        /// </summary>
        public InvalidScopeException() { }
        public InvalidScopeException(string message) : base(message) { }

        public InvalidScopeException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
