/*
 * Exception type for failed presentation deletes; it derives directly from Exception, so a catch
 * for PresentApiException does not take it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class DeletePresentationException : Exception
    {
        public DeletePresentationException()
        {
        }

        public DeletePresentationException(string message) : base(message)
        {
        }

        public DeletePresentationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
