using System;
using RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Exception thrown when a service answers with a status its caller does not expect.
    /// </summary>
    public class UnexpectedServerResponseException : Exception
    {
        public UnexpectedServerResponseException(string message) : base(message) { }

        public UnexpectedServerResponseException(string message, IRestResponse response)
            : base(message)
        {
            Response = response;
        }

        /// <summary>The response, when the exception was built from one.</summary>
        public IRestResponse Response { get; }
    }
}
