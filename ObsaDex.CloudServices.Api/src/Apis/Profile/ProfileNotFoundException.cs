using System;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Class <see cref="ProfileNotFoundException"/> - The requested profile was not found in the Cloud Services user profiles.
    /// </summary>
    public class ProfileNotFoundException : StorageApiException
    {
        /// <summary>
        /// Creates a new ProfileNotFoundException.
        /// </summary>
        public ProfileNotFoundException()
        {
        }

        /// <summary>
        /// Creates a new ProfileNotFoundException with the provided message.
        /// </summary>
        /// <param name="message">The message to include.</param>
        public ProfileNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new ProfileNotFoundException with the provided message and the exception that was raised.
        /// </summary>
        /// <param name="message">The message to include.</param>
        /// <param name="inner">The inner exception that was raised.</param>
        public ProfileNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
