/*
 * Signs in through the shared cloud services fixture and checks three things on the user's id:
 * adding a key fails with UnacceptableKeyException carrying HTTP 406 Not Acceptable, the user then
 * holds no keys, and a whitespace-only key is refused with ArgumentException.
 */
using System;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Activation;
using Xunit;

namespace ObsaDex.Tests
{
    [Collection(CloudServicesCollection.Name)]
    public class ActivationKeyTests
    {
        private readonly CloudServicesFixture _fixture;

        public ActivationKeyTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task KeysAreRefusedAndNoneAreHeld()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var api = new ActivationKeyApi(signIn, _fixture.ApiConfig);

            var refused = await Assert.ThrowsAsync<UnacceptableKeyException>(() => api.AddKeyAsync(adaId, "ABCD-1234"));

            Assert.Equal(System.Net.HttpStatusCode.NotAcceptable, refused.StatusCode);
            Assert.Empty(await api.GetKeysAsync(adaId));
            // A blank key is expected to fail with an argument error, not an HTTP refusal like the
            // one above.
            await Assert.ThrowsAsync<ArgumentException>(() => api.AddKeyAsync(adaId, " "));
        }
    }
}
