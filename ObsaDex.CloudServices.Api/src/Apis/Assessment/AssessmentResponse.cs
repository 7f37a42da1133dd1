/*
 * Shapes of the list from GetAssessmentResponsesAsync. Each item has an identifier and a list of
 * instances, and each instance holds a person's identity fields, a grade, and start and quiz
 * finish times.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentGradeResponseModel
    {
        public string Identifier { get; set; }
        public List<AssessmentInstance> Instances { get; set; }
    }

    public class AssessmentInstance
    {
        public string ObsaDexId { get; set; }
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public double Grade { get; set; }
        public System.DateTime StartTime { get; set; }
        public System.DateTime QuizFinishTime { get; set; }
    }

    public class AssessmentAnswer
    {
        public string AnswerText { get; set; }
    }
}
