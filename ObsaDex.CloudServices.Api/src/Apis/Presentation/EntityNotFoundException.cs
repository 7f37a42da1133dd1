/*
 * Exception for a missing entity; FolderApi raises it for 400 and 404 responses, and it can be
 * caught through its PresentApiException base.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class EntityNotFoundException : PresentApiException
    {
        public EntityNotFoundException()
        {
        }

        public EntityNotFoundException(string message) : base(message)
        {
        }

        public EntityNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
