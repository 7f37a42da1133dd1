/*
 * Data shapes for the analytics report that GetAssessmentAsync's sibling GetAnalyticsReportAsync
 * deserializes: two viewer lists, one for complete views and one for any view, plus the media's
 * length.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AnalyticsReportResponse
    {
        public List<AnalyticsViewer> UsersWithCompleteView { get; set; }
        public List<AnalyticsViewer> UsersWithAnyView { get; set; }
        public TimeSpan MediaDuration { get; set; }
    }

    public class AnalyticsViewer
    {
        public string ObsaDexId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Deserialized as a decimal, so fractional percentages keep their exact digits.
        /// </summary>
        public decimal PercentViewed { get; set; }
        public int ViewCount { get; set; }
    }
}
