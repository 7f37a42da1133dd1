/*
 * Assessment data returned by GetAssessmentAsync, plus a constructor that builds a partial model
 * from a create response.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentModel
    {
        public Uri EditUrl { get; set; }
        public Uri ResultsUrl { get; set; }
        public DateTime? CreateDate { get; set; }
        public bool HasBeenPublished { get; set; }
        public string Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Deserialized from a JSON object whose keys must parse as integers.
        /// </summary>
        public Dictionary<int, List<AssessmentQuestion>> QuestionSets { get; set; }
        public bool IsGradable { get; set; }
        public bool CanEdit { get; set; }
        public string Email { get; set; }
        public string MediaUrl { get; set; }
        public bool RequireUserId { get; set; }
        public bool SendNightlyEmail { get; set; }
        public bool IsGraded { get; set; }
        public string MediaType { get; set; }
        public bool HasUnpublishedChanges { get; set; }
        public bool IncludeLinkToResultsServiceInEmail { get; set; }
        public string ObsaDexId { get; set; }
        public TimeSpan? Duration { get; set; }

        public AssessmentModel()
        {
        }

        /// <summary>
        /// Sets only Id, EditUrl and ResultsUrl from the response; HasBeenPublished is false and
        /// CreateDate is the local call time in UTC, not a server value. All other properties keep
        /// their defaults.
        /// </summary>
        public AssessmentModel(CreateAssessmentResponseModel result)
        {
            Id = result.Id;
            HasBeenPublished = false;
            CreateDate = DateTime.UtcNow;
            EditUrl = result.EditUrl;
            ResultsUrl = result.ResultsUrl;
        }
    }
}
