/*
 * Tests ProfileApi against the shared server. Each user can hold named profiles whose string items
 * are keyed by name, and some items are typed as JSON arrays. The first test takes one profile
 * through create, read by ID and by "me", upsert, filtered multi-profile read and delete. The
 * second looks up several users by ID or by email, and the third checks the exceptions for a
 * duplicate create and for an unknown profile name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Profile;
using Xunit;

namespace ObsaDex.Tests
{
    [Collection(CloudServicesCollection.Name)]
    public class ProfileTests
    {
        private readonly CloudServicesFixture _fixture;

        public ProfileTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task ProfileIsCreatedReadUpsertedAndDeleted()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var api = new ProfileApi(signIn, _fixture.Address);
            // The recent item holds JSON array text, and ProfileItemType.Array lets AsType parse
            // it back into a list of strings.
            await api.CreateProfileAsync(new UserProfile(adaId, "editor", new Dictionary<string, ProfileItem>
            {
                ["theme"] = new ProfileItem("dark"),
                ["recent"] = new ProfileItem("[\"a.mp4\",\"b.mp4\"]", ProfileItemType.Array)
            }));

            var byId = await api.GetProfileAsync(adaId, "editor");
            // "me" resolves to the signed-in user, so this reads the same profile as byId.
            var byMe = await api.GetProfileAsync("me", "editor");
            Assert.Equal("dark", byId.Data["theme"].RawValue);
            Assert.Equal(new[] { "a.mp4", "b.mp4" }, byId.Data["recent"].AsType<List<string>>());
            Assert.Equal(adaId, byMe.ObsaDexId);

            // The upsert sets theme to light on the editor profile that already exists.
            await api.UpsertProfileAsync(new UserProfile(adaId, "editor",
                new Dictionary<string, ProfileItem> { ["theme"] = new ProfileItem("light") }));
            // Profile names and item keys both act as filters: each returned profile keeps only
            // the requested keys it actually has, so default keeps just _email and editor keeps
            // just theme.
            var filtered = await api.GetProfilesAsync("me", new[] { "editor", "default" }, new[] { "theme", "_email" });
            Assert.Equal("light", filtered["editor"].Data["theme"].RawValue);
            Assert.Equal(new[] { "_email" }, filtered["default"].Data.Keys);
            Assert.Equal(new[] { "theme" }, filtered["editor"].Data.Keys);

            // Delete reports whether anything was removed: true the first time, then false once
            // the profile is gone, without throwing.
            Assert.True(await api.DeleteProfileAsync(adaId, "editor"));
            Assert.False(await api.DeleteProfileAsync(adaId, "editor"));
        }

        [Fact]
        public async Task LookUpsByIdsAndEmailsLeaveUnknownUsersOut()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var api = new ProfileApi(signIn, _fixture.Address);

            // Results are keyed by ObsaDex ID, and each entry holds the requested profiles cut
            // down to displayName.
            var byIds = await api.GetProfilesByObsaDexIdForMultipleUsersAsync(
                new[] { adaId, "00000000000000000000000000000000" }, new[] { "default" }, new[] { "displayName" });
            var byEmails = await api.GetProfilesByEmailAddressForMultipleUsersAsync(
                new[] { CloudServicesFixture.BobEmail, "nobody@example.com" });
            var bob = await api.GetProfileByEmailAsync(CloudServicesFixture.BobEmail, "default");

            Assert.Equal("Ada Example", byIds.Single(u => u.Key == adaId).Value.Single().Data["displayName"].RawValue);
            // Single() shows that the unmatched email produced no entry; the default profile
            // carries the user's address under _email.
            Assert.Equal(CloudServicesFixture.BobEmail, byEmails.Single().Value.Single().Data["_email"].RawValue);
            Assert.Equal("Bob Example", bob.Data["displayName"].RawValue);
            // An unknown email yields null here, whereas GetProfileAsync throws for an unknown
            // profile name.
            Assert.Null(await api.GetProfileByEmailAsync("nobody@example.com", "default"));
        }

        [Fact]
        public async Task CreatingTwiceOrReadingAnUnknownProfileThrows()
        {
            // Signs in as BobEmail, so the "twice" profile is created under that user's ID.
            var signIn = _fixture.SignIn(CloudServicesFixture.BobEmail, CloudServicesFixture.BobPassword);
            var bobId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var api = new ProfileApi(signIn, _fixture.Address);
            var profile = new UserProfile(bobId, "twice", new Dictionary<string, ProfileItem> { ["a"] = new ProfileItem("1") });

            await api.CreateProfileAsync(profile);

            // A second create with the same user and profile name throws
            // ProfileAlreadyExistsException.
            await Assert.ThrowsAsync<ProfileAlreadyExistsException>(() => api.CreateProfileAsync(profile));
            await Assert.ThrowsAsync<ProfileNotFoundException>(() => api.GetProfileAsync(bobId, "no-such-profile"));
        }
    }
}
