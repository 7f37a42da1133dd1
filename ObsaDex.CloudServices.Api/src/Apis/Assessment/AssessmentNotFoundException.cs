/*
 * Exception for a 404 from the assessment service. HandleErrorResponses throws it, and handlers
 * for AssessmentApiException catch it too.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentNotFoundException : AssessmentApiException
    {
        public AssessmentNotFoundException()
        {
        }

        public AssessmentNotFoundException(string message)
            : base(message)
        {
        }

        public AssessmentNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
