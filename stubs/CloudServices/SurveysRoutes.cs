// Part of the cloud services stand-in: the Surveys routes, /api/v1/survey (SurveyApi).
using System.Text.Json;

namespace CloudServices
{
    public static class SurveysRoutes
    {
        public static void MapSurveys(this WebApplication app, Store store)
        {
            var answers = store.Seed["surveyResponses"]?.Deserialize<List<SurveyAnswer>>(Store.Json) ?? new();

            app.MapGet("/api/v1/survey/{surveyId}/{obsaDexId}",
                (string surveyId, string obsaDexId, string product) =>
                {
                    var matching = answers.Where(a => a.SurveyId == surveyId && a.ObsaDexId == obsaDexId &&
                                                      string.Equals(a.Product, product, StringComparison.OrdinalIgnoreCase))
                                          .ToList();
                    return matching.Count == 0
                        ? Store.NotFound(new { code = "survey_responses_not_found" })
                        : Results.Json(new { surveyId, surveyResponses = matching });
                }).AddEndpointFilter(store.RequireBearer);
        }

        public class SurveyAnswer
        {
            public string SurveyId { get; set; }
            public string AnswerText { get; set; }
            public string QuestionText { get; set; }
            public string ClientId { get; set; }
            public string ObsaDexId { get; set; }
            public string Email { get; set; }
            public string Language { get; set; }
            public string Platform { get; set; }
            public string Product { get; set; }
            public DateTime DownloadDate { get; set; }
            public string DownloadSource { get; set; }
            public bool IsUserOptedInForEmailMarketing { get; set; }
        }
    }
}
