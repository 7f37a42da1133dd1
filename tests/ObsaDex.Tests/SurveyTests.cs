/*
 * Reads survey answers through SurveyApi for the signed-in default user, selected by product, user
 * ID and survey ID. One test checks the seeded onboarding answers and their order. The other shows
 * that an unknown survey yields an empty result that still carries its ID, while a blank product
 * is refused.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Survey;
using Xunit;

namespace ObsaDex.Tests
{
    [Collection(CloudServicesCollection.Name)]
    public class SurveyTests
    {
        private readonly CloudServicesFixture _fixture;

        public SurveyTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task SeededUserAnswersAreReadForOneProduct()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;

            var answers = await new SurveyApi(signIn, _fixture.ApiConfig).GetSurveyResponsesAsync("editor", adaId, "onboarding");

            Assert.Equal("onboarding", answers.SurveyId);
            // The answers must come back in exactly this order.
            Assert.Equal(new[] { "A colleague", "Training videos" }, answers.SurveyResponses.Select(r => r.AnswerText));
            Assert.All(answers.SurveyResponses, r => Assert.Equal("editor", r.Product));
        }

        [Fact]
        public async Task UnknownSurveyIsEmptyAndABlankProductIsRefused()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var api = new SurveyApi(signIn, _fixture.ApiConfig);

            var none = await api.GetSurveyResponsesAsync("editor", adaId, "no-such-survey");

            // An unknown survey is not an error: the result echoes the requested ID with no
            // responses.
            Assert.Equal("no-such-survey", none.SurveyId);
            Assert.Empty(none.SurveyResponses);
            // A product made only of whitespace is rejected with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => api.GetSurveyResponsesAsync(" ", adaId, "onboarding"));
        }
    }
}
