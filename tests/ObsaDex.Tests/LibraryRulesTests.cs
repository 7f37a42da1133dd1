/*
 * Checks client-side rules directly on library types. These are how ExpectedChunkCalculator splits
 * a length into chunks, how AssessmentResponses matches by email or id, the bit-shifted
 * correct-answer string, copying an access token into its client-safe form, and the range checks
 * on StorageClient's chunk settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>The library's rules that need no server.</summary>
    public class LibraryRulesTests
    {
        [Fact]
        public void ExpectedChunksCoverTheFileWithAShortLastChunk()
        {
            // With a chunk size of 10, 25 bytes round up to 3 chunks, indexed 0 to 2, with sizes
            // 10, 10 and the remaining 5. A length of 0 gives no chunks at all.
            var chunks = new ExpectedChunkCalculator(10).Calculate(25);
            Assert.Equal(new long[] { 0, 1, 2 }, chunks.Select(c => c.Index));
            Assert.Equal(new[] { 10, 10, 5 }, chunks.Select(c => c.SizeInBytes));
            Assert.Empty(new ExpectedChunkCalculator(10).Calculate(0));
        }

        [Fact]
        public void AssessmentResponsesMatchOnTheFirstInstance()
        {
            var ada = new AssessmentInstance { Email = "ada@example.com", ObsaDexId = "1" };
            var retake = new AssessmentInstance { Email = "other@example.com", ObsaDexId = "9" };
            var bob = new AssessmentInstance { Email = "bob@example.com", ObsaDexId = "2" };
            var responses = new AssessmentResponses(new List<AssessmentGradeResponseModel>
            {
                new AssessmentGradeResponseModel { Identifier = "a", Instances = new List<AssessmentInstance> { ada, retake } },
                new AssessmentGradeResponseModel { Identifier = "none", Instances = new List<AssessmentInstance>() },
                new AssessmentGradeResponseModel { Identifier = "b", Instances = new List<AssessmentInstance> { bob } }
            });

            Assert.Equal(new[] { ada, retake }, responses.GetResponsesByEmail("ada@example.com"));
            Assert.Equal(new[] { bob }, responses.GetResponsesByObsaDexId("2"));
            Assert.Empty(responses.GetResponsesByObsaDexId("9"));
            Assert.Equal(new[] { "a", "none", "b" }, responses.GetIdentifiers());
        }

        [Fact]
        public void CorrectAnswerIndexIsBitShiftedForChoiceQuestionsOnly()
        {
            // Multiple choice with index 2 gives "4", matching 1 << 2. True/false with no index
            // set gives "0", and short answer gives an empty string even with an index set.
            Assert.Equal("4", new AssessmentQuestion { Type = QuestionType.MultipleChoice, CorrectAnswerIndex = 2 }.CorrectAnswerIndexBitShifted);
            Assert.Equal("0", new AssessmentQuestion { Type = QuestionType.TrueFalse }.CorrectAnswerIndexBitShifted);
            Assert.Equal("", new AssessmentQuestion { Type = QuestionType.ShortAnswer, CorrectAnswerIndex = 1 }.CorrectAnswerIndexBitShifted);
        }

        [Fact]
        public void ClientSafeCopyKeepsAllButTheRefreshTokenAndRefusesOtherScopes()
        {
            var token = new ObsaDexAccessToken
            {
                AccessToken = "at", TokenType = "bearer", ExpiresIn = 60, CreationTime = DateTime.UtcNow,
                Scope = ApiScopes.Public, ObsadexId = "1", DisplayName = "Ada", EmailAddress = "ada@example.com",
                IsActivated = true, RefreshToken = "rt"
            };

            // Only the properties ObsaDexPublicClientSafeAccessToken exposes are compared, so
            // anything that type lacks goes unchecked.
            var copy = token.ToPublicClientSafeAccessToken();

            Assert.IsNotType<ObsaDexAccessToken>(copy);
            foreach (var property in typeof(ObsaDexPublicClientSafeAccessToken).GetProperties())
                Assert.Equal(property.GetValue(token), property.GetValue(copy));
            // Only a public-scope token may be copied; the same token switched to admin must throw
            // InvalidScopeException.
            token.Scope = ApiScopes.Admin;
            Assert.Throws<InvalidScopeException>(() => token.ToPublicClientSafeAccessToken());
        }

        [Fact]
        public void StorageClientRefusesChunkSettingsOutOfRange()
        {
            // The client exists only to reach its setters. ChunkSize above MaxChunkSize must raise
            // ArgumentOutOfRangeException, while ChunksPerRequest values of 0 and 17 must raise
            // ArgumentException.
            var client = new StorageClient(new ResourceOwnerPasswordCredentialAccessTokenProvider(
                new AccessTokenRequestConfig { StsBaseUrl = "http://127.0.0.1" }, "a", "b"), "http://127.0.0.1");

            Assert.Throws<ArgumentOutOfRangeException>(() => client.ChunkSize = StorageClient.MaxChunkSize + 1);
            Assert.Throws<ArgumentException>(() => client.ChunksPerRequest = 0);
            Assert.Throws<ArgumentException>(() => client.ChunksPerRequest = 17);
        }
    }
}
