/*
 * Checks the OAuth token providers against the fixture's token service. The tests cover password
 * sign-in, authorization-code sign-in, and sign-in tokens exchanged for access tokens. Each test
 * inspects the ObsadexId and scope carried by the resulting token, or the exception type the
 * provider throws when a grant or scope is refused.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Signing in through the library's token providers against the STS stand-in.</summary>
    [Collection(CloudServicesCollection.Name)]
    public class SignInTests
    {
        /// <summary>
        /// Expected ObsaDex IDs for the AdaEmail and BobEmail users; they must equal the IDs the
        /// server assigns to those seeded accounts.
        /// </summary>
        private const string AdaId = "10000000000000000000000000000001";
        private const string BobId = "10000000000000000000000000000002";
        private readonly CloudServicesFixture _fixture;

        public SignInTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task PasswordSignInGivesTheUsersTokenAndKeepsIt()
        {
            var provider = _fixture.SignIn(scopes: new[] { ApiScopes.Public, ApiScopes.Admin });

            var token = await provider.GetAccessTokenAsync();

            Assert.Equal(AdaId, token.ObsadexId);
            // The granted scopes come back joined by commas into one string.
            Assert.Equal("public,admin", token.Scope);
            // The provider caches its token: a second call returns the very same object.
            Assert.Same(token, await provider.GetAccessTokenAsync());
        }

        [Fact]
        public async Task PasswordSignInRefusesAWrongPasswordAndAnUngrantedScope()
        {
            await Assert.ThrowsAsync<InvalidGrantException>(
                () => _fixture.SignIn(password: "wrong").GetAccessTokenAsync());
            // BobEmail is not granted the admin scope, so asking for it fails with
            // InvalidScopeException rather than an invalid grant.
            await Assert.ThrowsAsync<InvalidScopeException>(
                () => _fixture.SignIn(CloudServicesFixture.BobEmail, CloudServicesFixture.BobPassword, ApiScopes.Admin)
                    .GetAccessTokenAsync());
        }

        [Fact]
        public async Task AuthCodeSignInTakesASeededCodeOnly()
        {
            var config = _fixture.TokenConfig();
            // The authorization-code exchange needs a redirect URI set on the config.
            config.RedirectUri = new System.Uri("http://127.0.0.1/callback");

            // Only a code the server knows is accepted: bob-auth-code resolves to BobId, and any
            // other code throws InvalidGrantException.
            var token = await new SimpleAccessTokenProvider("bob-auth-code", config).GetAccessTokenAsync();

            Assert.Equal(BobId, token.ObsadexId);
            await Assert.ThrowsAsync<InvalidGrantException>(
                () => new SimpleAccessTokenProvider("no-such-code", config).GetAccessTokenAsync());
        }

        [Fact]
        public async Task SignInTokenIsExchangedOnceForAnAccessToken()
        {
            var api = new SignInTokenApi(_fixture.SignIn(), _fixture.Address);
            var signInToken = await api.GetSignInTokenAsync();
            // The token restricted to one domain still resolves to the same user when exchanged.
            var restricted = await api.GetDomainRestrictedSigninTokenAsync("example.com");

            var token = await new SignInTokenCredentialTokenProvider(signInToken.SignInToken, _fixture.TokenConfig())
                .GetAccessTokenAsync();
            var restrictedToken = await new SignInTokenCredentialTokenProvider(restricted.SignInToken, _fixture.TokenConfig())
                .GetAccessTokenAsync();

            Assert.Equal(AdaId, token.ObsadexId);
            Assert.Equal(AdaId, restrictedToken.ObsadexId);
            // A fresh provider is used so no cached token can hide the exchange; reusing a sign-in
            // token that was already exchanged fails, so each one works only once.
            await Assert.ThrowsAsync<InvalidGrantException>(
                () => new SignInTokenCredentialTokenProvider(signInToken.SignInToken, _fixture.TokenConfig()).GetAccessTokenAsync());
        }
    }
}
