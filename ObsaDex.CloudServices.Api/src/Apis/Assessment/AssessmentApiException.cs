/*
 * Base exception for assessment API failures, thrown by AssessmentApi for unexpected statuses;
 * catching it also catches AssessmentNotFoundException, which derives from it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentApiException : Exception
    {
        public AssessmentApiException()
        {
        }

        public AssessmentApiException(string message)
            : base(message)
        {
        }

        public AssessmentApiException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
