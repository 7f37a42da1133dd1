/*
 * Exception type for failed presentation reads; it derives directly from Exception, so a catch for
 * PresentApiException does not take it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class GetPresentationException : Exception
    {
        public GetPresentationException()
        {
        }

        public GetPresentationException(string message) : base(message)
        {
        }

        public GetPresentationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
