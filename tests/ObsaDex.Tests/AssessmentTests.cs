/*
 * Exercises the assessment API against the shared cloud services. The tests cover a round trip on
 * a fresh upload (create, read, hand over to Bob, delete), the responses, report and CSV exports
 * of an assessment the server's seed data holds under a fixed id, equality of questions, and the
 * not-found error. SignIn() with no arguments is used unless Bob's credentials are passed in.
 */
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using ObsaDex.CloudServices.Api.Models;
using Xunit;

namespace ObsaDex.Tests
{
    [Collection(CloudServicesCollection.Name)]
    public class AssessmentTests
    {
        /// <summary>
        /// The seeded test clears this assessment's data, after which its CSV exports read as null.
        /// Any other test that needs those exports must therefore run before it.
        /// </summary>
        private const string SeededId = "assessment-seeded";
        private readonly CloudServicesFixture _fixture;

        public AssessmentTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task AssessmentIsCreatedForAnUploadHandedOverAndDeleted()
        {
            var signIn = _fixture.SignIn();
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(10), "my lesson #1.mp4");
            var api = new AssessmentApi(signIn, _fixture.Address);

            var created = await api.CreateAssessmentAsync(new CreateAssessmentModel
            {
                StorageMediaId = file.Id, Title = "Week 1", GatherViewersIdentity = true
            });
            var read = await api.GetAssessmentAsync(created.Id);
            // Bob's id is read from his own token, so the ownership transfer targets a real user.
            var bobId = (await _fixture.SignIn(CloudServicesFixture.BobEmail, CloudServicesFixture.BobPassword)
                .GetAccessTokenAsync()).ObsadexId;
            await api.TransferAssessmentOwnershipAsync(created.Id, bobId);

            Assert.Equal("Week 1", read.Title);
            Assert.Equal(Uploads.Bytes(10), await Uploads.DownloadAsync(read.MediaUrl));
            Assert.Equal((await signIn.GetAccessTokenAsync()).ObsadexId, read.ObsaDexId);
            // The first read showed the creator as owner; this second read must show Bob.
            Assert.Equal(bobId, (await api.GetAssessmentAsync(created.Id)).ObsaDexId);
            // Deleting twice gives true and then false, so an assessment that is already gone
            // yields false rather than an exception.
            Assert.True(await api.DeleteAssessmentAsync(created.Id, keepAnalytics: false));
            Assert.False(await api.DeleteAssessmentAsync(created.Id, keepAnalytics: false));
        }

        [Fact]
        public async Task SeededAssessmentGivesResponsesReportsAndCsvsUntilCleared()
        {
            var api = new AssessmentApi(_fixture.SignIn(), _fixture.Address);

            var bobs = (await api.GetAssessmentResponsesAsync(SeededId)).GetResponsesByEmail(CloudServicesFixture.BobEmail);
            var report = await api.GetAnalyticsReportAsync(SeededId);
            var details = await api.GetAssessmentDetailsCsvAsync(SeededId);
            var analytics = await api.GetAssessmentAnalyticsCsvAsync(SeededId);

            Assert.Equal(0.75, bobs.Single().Grade);
            Assert.Equal("Bob", report.UsersWithCompleteView.Single().FirstName);
            Assert.Equal(2, report.UsersWithAnyView.Count);
            Assert.Equal(new System.TimeSpan(0, 4, 30), report.MediaDuration);
            Assert.Contains("bob@example.com,Bob Example,0.75", details);
            // A name containing a comma must come out quoted in the CSV.
            Assert.Contains("\"Guest, Visiting\"", details);
            // RemoveEmptyEntries counts only non-empty lines, so a trailing newline does not
            // change the expected 3.
            Assert.Equal(3, analytics.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length);

            Assert.True(await api.ClearAssessmentDataAsync(SeededId));
            // After clearing, both exports return null rather than an empty string.
            Assert.Null(await api.GetAssessmentDetailsCsvAsync(SeededId));
            Assert.Null(await api.GetAssessmentAnalyticsCsvAsync(SeededId));
        }

        [Fact]
        public void QuestionsWithTheSameAnswersAreEqual()
        {
            // The local function builds two separate but identical questions, so Equals must
            // compare content, including the answer list, rather than references.
            AssessmentQuestion Question() => new AssessmentQuestion
            {
                Id = 1, Type = QuestionType.MultipleChoice, Text = "2 + 2?", CorrectAnswerIndex = 0,
                Answers = { new AssessmentAnswer { AnswerText = "4" }, new AssessmentAnswer { AnswerText = "5" } }
            };

            Assert.True(Question().Equals(Question()));
        }

        [Fact]
        public async Task UnknownAssessmentThrowsNotFound()
        {
            var api = new AssessmentApi(_fixture.SignIn(), _fixture.Address);

            await Assert.ThrowsAsync<AssessmentNotFoundException>(() => api.GetAssessmentAsync("no-such-assessment"));
        }
    }
}
