using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Exception thrown when an error of invalid grant in OAuth.
    /// </summary>
    public class InvalidGrantException : AccessTokenRequestFailedException
    {
        /// <summary>
        /// Thrown for an invalid grant; callers catching AccessTokenRequestFailedException also
        /// catch this.
        /// </summary>
        public InvalidGrantException() { }
        public InvalidGrantException(string message) : base(message) { }

        public InvalidGrantException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
