// Part of the cloud services stand-in: the Assessments routes, /api/v2/assessment (AssessmentApi).
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudServices
{
    public static class AssessmentsRoutes
    {
        public static void MapAssessments(this WebApplication app, Store store)
        {
            // Assessments by id: the seeded one with its responses and viewers, and those created here.
            var assessments = new Dictionary<string, Assessment>();
            foreach (var seeded in store.Seed["assessments"]?.Deserialize<List<Assessment>>(Store.Json) ?? new())
            {
                assessments[seeded.Id] = seeded;
            }

            var routes = app.MapGroup("/api/v2/assessment").AddEndpointFilter(store.RequireBearer);

            routes.MapPost("/", (HttpContext context, CreateRequest body) =>
            {
                var session = store.Bearer(context);
                if (body.StorageMediaId == null || !store.Files.ContainsKey(body.StorageMediaId))
                {
                    return Results.BadRequest(new { code = "storage_media_not_found" });
                }

                var assessment = new Assessment
                {
                    Id = Store.NewId(),
                    Title = body.Title,
                    Email = body.Email ?? session.User.Email,
                    ObsaDexId = session.User.ObsaDexId,
                    StorageMediaId = body.StorageMediaId,
                    RequireUserId = body.GatherViewersIdentity,
                    CreateDate = DateTime.UtcNow
                };
                lock (assessments)
                {
                    assessments[assessment.Id] = assessment;
                }

                var links = Links(context, assessment.Id);
                return Results.Json(new { id = assessment.Id, editUrl = links.Edit, resultsUrl = links.Results },
                    statusCode: StatusCodes.Status201Created);
            });

            routes.MapGet("/{id}", (HttpContext context, string id) =>
                WithAssessment(assessments, id, assessment =>
                {
                    var links = Links(context, assessment.Id);
                    store.Files.TryGetValue(assessment.StorageMediaId ?? "", out var file);
                    return Results.Json(new
                    {
                        id = assessment.Id,
                        title = assessment.Title,
                        email = assessment.Email,
                        obsaDexId = assessment.ObsaDexId,
                        createDate = assessment.CreateDate,
                        editUrl = links.Edit,
                        resultsUrl = links.Results,
                        mediaUrl = file == null ? null : Store.ContentUrl(context.Request, file),
                        requireUserId = assessment.RequireUserId,
                        duration = assessment.MediaDuration
                    });
                }));

            routes.MapGet("/{id}/responses", (string id) =>
                WithAssessment(assessments, id, assessment => Results.Json(assessment.Responses)));

            routes.MapGet("/{id}/reports/analytics", (string id) =>
                WithAssessment(assessments, id, assessment => Results.Json(new
                {
                    usersWithCompleteView = assessment.Viewers.Where(v => v.PercentViewed >= 100),
                    usersWithAnyView = assessment.Viewers.Where(v => v.ViewCount > 0),
                    mediaDuration = assessment.MediaDuration ?? TimeSpan.Zero
                })));

            routes.MapGet("/{id}/reports/detailscsv", (string id) =>
                WithAssessment(assessments, id, assessment =>
                {
                    var rows = assessment.Responses.SelectMany(r => r.Instances.Select(i => new object[]
                    {
                        r.Identifier, i.ObsaDexId, i.Email, i.DisplayName, i.Grade, i.StartTime, i.QuizFinishTime
                    })).ToList();
                    return Csv("Identifier,ObsaDexId,Email,DisplayName,Grade,StartTime,QuizFinishTime", rows);
                }));

            routes.MapGet("/{id}/reports/analyticscsv", (string id) =>
                WithAssessment(assessments, id, assessment =>
                {
                    var rows = assessment.Viewers.Select(v => new object[]
                    {
                        v.ObsaDexId, v.FirstName, v.LastName, v.PercentViewed, v.ViewCount
                    }).ToList();
                    return Csv("ObsaDexId,FirstName,LastName,PercentViewed,ViewCount", rows);
                }));

            routes.MapDelete("/{id}", (string id, bool? keepAnalytics) =>
                WithAssessment(assessments, id, assessment =>
                {
                    assessment.Deleted = true;
                    if (keepAnalytics != true)
                    {
                        assessment.Viewers.Clear();
                    }

                    return Results.NoContent();
                }));

            routes.MapPut("/{id}", (string id, JsonNode body) =>
                WithAssessment(assessments, id, assessment =>
                {
                    var owner = store.UserById(body?.GetValueKind() == JsonValueKind.String ? body.GetValue<string>() : null);
                    if (owner == null)
                    {
                        return Results.BadRequest(new { code = "user_not_found" });
                    }

                    assessment.ObsaDexId = owner.ObsaDexId;
                    assessment.Email = owner.Email;
                    return Results.Ok();
                }));

            routes.MapDelete("/{id}/responses", (string id) =>
                WithAssessment(assessments, id, assessment =>
                {
                    assessment.Responses.Clear();
                    assessment.Viewers.Clear();
                    return Results.Accepted();
                }));
        }

        /// <summary>Runs the action on a live assessment, or answers 404 (with a code once deleted).</summary>
        private static IResult WithAssessment(Dictionary<string, Assessment> assessments, string id,
                                              Func<Assessment, IResult> action)
        {
            lock (assessments)
            {
                if (!assessments.TryGetValue(id, out var assessment))
                {
                    return Store.NotFound();
                }

                return assessment.Deleted ? Store.NotFound(new { code = "assessment_deleted" }) : action(assessment);
            }
        }

        /// <summary>A JSON string holding the CSV of the rows, or 204 when there are none.</summary>
        private static IResult Csv(string header, List<object[]> rows)
        {
            if (rows.Count == 0)
            {
                return Results.NoContent();
            }

            var csv = new StringBuilder(header).Append("\r\n");
            foreach (var row in rows)
            {
                csv.Append(string.Join(",", row.Select(CsvField))).Append("\r\n");
            }

            return Results.Json(csv.ToString());
        }

        private static string CsvField(object value)
        {
            var text = value switch
            {
                DateTime time => time.ToString("o", CultureInfo.InvariantCulture),
                IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
                _ => value?.ToString() ?? ""
            };
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? $"\"{text.Replace("\"", "\"\"")}\"" : text;
        }

        private static (string Edit, string Results) Links(HttpContext context, string id) =>
            ($"{Store.Address(context.Request)}/assessments/{id}/edit", $"{Store.Address(context.Request)}/assessments/{id}/results");

        public class CreateRequest
        {
            public string StorageMediaId { get; set; }
            public string Title { get; set; }
            public string Email { get; set; }
            public bool GatherViewersIdentity { get; set; }
        }

        public class Assessment
        {
            public string Id { get; set; }
            public string Title { get; set; }
            public string Email { get; set; }
            public string ObsaDexId { get; set; }
            public string StorageMediaId { get; set; }
            public bool RequireUserId { get; set; }
            public DateTime CreateDate { get; set; }
            public TimeSpan? MediaDuration { get; set; }
            public bool Deleted { get; set; }
            public List<GradeResponse> Responses { get; set; } = new();
            public List<Viewer> Viewers { get; set; } = new();
        }

        public class GradeResponse
        {
            public string Identifier { get; set; }
            public List<Instance> Instances { get; set; } = new();
        }

        public class Instance
        {
            public string ObsaDexId { get; set; }
            public string Email { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public double Grade { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime QuizFinishTime { get; set; }
        }

        public class Viewer
        {
            public string ObsaDexId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public decimal PercentViewed { get; set; }
            public int ViewCount { get; set; }
        }
    }
}
