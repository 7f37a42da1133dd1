/*
 * Tests the presentation APIs end to end against the server behind CloudServicesFixture, covering
 * users, media, groups, folders, entitlements and instance information. Each test signs in through
 * the fixture and passes the token provider to an API made by PresentApiFactory. It then checks
 * what the server reports after the calls. All tests in the collection share one server, so data
 * one test leaves behind stays visible to the others. For example, the Demo media stays owned by
 * the default user, and the media test's final empty-list check holds only because that test signs
 * in as BobEmail.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>
    /// xUnit runs every class in this collection one after another with a single
    /// CloudServicesFixture instance, so server state carries over between tests.
    /// </summary>
    [Collection(CloudServicesCollection.Name)]
    public class PresentationTests
    {
        private readonly PresentApiFactory _factory;
        private readonly CloudServicesFixture _fixture;

        public PresentationTests(CloudServicesFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new class instance for each test, so each test gets a fresh factory
            // over the shared fixture's ApiConfig.
            _factory = new PresentApiFactory(fixture.ApiConfig);
        }

        [Fact]
        public async Task UsersAreProvisionedByEmailAndById()
        {
            var signIn = _fixture.SignIn();
            var users = _factory.CreateUserApi(signIn);

            var created = await users.EnsureUserIsProvisionedAsync("carol@example.com", "Carol Example");
            // Provisioning the same email again must return the existing user with the same
            // ObsaDexId, even though this call omits the display name.
            var again = await users.EnsureUserIsProvisionedAsync("carol@example.com");

            Assert.Equal("Carol Example", created.DisplayName);
            Assert.Equal(created.ObsaDexId, again.ObsaDexId);
            // By-ID provisioning answers with a bool; here it is given the signed-in user's own
            // ID, read from its access token.
            Assert.True(await users.EnsureUserIsProvisionedByObsaDexIdAsync((await signIn.GetAccessTokenAsync()).ObsadexId));
            // GetProfileAsync reads the signed-in default user (AdaEmail), not the user
            // provisioned above.
            Assert.Equal(CloudServicesFixture.AdaEmail, (await users.GetProfileAsync()).EmailAddress);
        }

        [Fact]
        public async Task MediaIsCreatedCompletedListedAndDeleted()
        {
            var signIn = _fixture.SignIn(CloudServicesFixture.BobEmail, CloudServicesFixture.BobPassword);
            var storage = new StorageClientFactory(_fixture.Address).Create(signIn);
            var file = await storage.UploadAndCompleteAsync(new MemoryStream(Encoding.UTF8.GetBytes("talk")), "talk.mp4");
            // This upload is started but never completed, so the Draft media built on it stays
            // non-downloadable.
            var unfinished = await storage.NewUploadAsync("draft.mp4");
            var media = _factory.CreateMediaApi(signIn);
            var users = _factory.CreateUserApi(signIn);

            // Talk is created without a file and gets one only through CompleteAsync, which must
            // also set UploadDateTime and keep the Unlisted privacy.
            var talk = await media.CreateAsync(new CreateMediaRequest { Title = "Talk", Privacy = MediaPrivacy.Unlisted });
            var draft = await media.CreateAsync(new CreateMediaRequest { Title = "Draft", MediaFileId = unfinished.FileId });
            await media.CompleteAsync(talk.Hash, new CompleteMediaRequest { MediaFileId = file.Id });
            var completed = await media.GetAsync(talk.Hash);

            Assert.Equal(file.Id, completed.StorageFileId);
            Assert.Equal(MediaPrivacy.Unlisted, completed.Privacy);
            Assert.NotNull(completed.UploadDateTime);
            // The cast selects the BaseMediaDto overload of Equals, which must return false for
            // null.
            Assert.False(completed.Equals((BaseMediaDto)null));
            // IsDownloadable splits the owned videos: true yields only the completed Talk, and
            // false yields only Draft.
            Assert.Equal("Talk", (await users.GetOwnedVideosAsync(new GetOwnedVideosRequest { IsDownloadable = true })).Single().Title);
            Assert.Equal("Draft", (await users.GetOwnedVideosAsync(new GetOwnedVideosRequest { IsDownloadable = false })).Single().Title);
            // Paging with Take 1 and From "1" over the two owned videos must land on Draft.
            Assert.Equal("Draft", (await users.GetOwnedVideosAsync(new GetOwnedVideosRequest { ObsaDexId = "me", Take = 1, From = "1" })).Single().Title);
            await media.DeleteAsync(talk.Hash);
            await media.DeleteAsync(draft.Hash);
            // A request with no filters lists every owned video, so this is empty only because the
            // BobEmail account owns nothing else.
            Assert.Empty(await users.GetOwnedVideosAsync(new GetOwnedVideosRequest()));
            // Once deleted, the media cannot be read: GetAsync throws rather than returning null.
            await Assert.ThrowsAsync<MediaApiException>(() => media.GetAsync(talk.Hash));
        }

        [Fact]
        public async Task GroupsListMembersAndMedia()
        {
            var signIn = _fixture.SignIn();
            var groups = _factory.CreateGroupApi(signIn);
            var media = _factory.CreateMediaApi(signIn);
            // Uploads.UploadAsync signs in again as the default user, so the file belongs to the
            // same account as demo.
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(10), "demo.mp4");
            var demo = await media.CreateAsync(new CreateMediaRequest { Title = "Demo", MediaFileId = file.Id });

            // The page taken with Take 1 from "1" is expected to hold exactly the Everyone group.
            var mine = await _factory.CreateUserApi(signIn).GetGroupsAsync(new GetUserGroupsRequest { Take = 1, From = "1" });
            await groups.AddMemberToGroupAsync(CloudServicesFixture.BobEmail, "member", "group-engineering");
            await groups.AddMediaToGroupAsync(demo.Hash, "group-engineering");
            // Demo was created with a completed file, so it appears in the downloadable group
            // listing.
            var shared = await groups.GetMediaAsync(new GetGroupMediaRequest { Id = "group-engineering", IsDownloadable = true });
            await groups.RemoveMediaFromGroupAsync(demo.Hash, "group-engineering");

            Assert.Equal("Everyone", mine.Single().Name);
            // Member roles come back in a fixed order: owner first, then member.
            Assert.Equal(new[] { "owner", "member" }, (await groups.GetGroupMembersAsync("group-everyone")).Select(m => m.Role));
            Assert.Contains(await groups.GetGroupMembersAsync("group-engineering"), m => m.EmailAddress == CloudServicesFixture.BobEmail);
            Assert.Equal(demo.Hash, shared.Single().Hash);
            Assert.Empty(await groups.GetMediaAsync(new GetGroupMediaRequest { Id = "group-engineering" }));
            // The add earlier in this test already placed BobEmail in the group, so a second add
            // throws.
            await Assert.ThrowsAsync<UserAlreadyInGroupException>(() =>
                groups.AddMemberToGroupAsync(CloudServicesFixture.BobEmail, "member", "group-engineering"));
            // A hash that matches no media is refused with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => groups.AddMediaToGroupAsync("no-such-hash", "group-engineering"));
        }

        [Fact]
        public async Task FoldersAreCreatedUnderTheRootAndUnderAFolder()
        {
            var signIn = _fixture.SignIn();
            var adaId = (await signIn.GetAccessTokenAsync()).ObsadexId;
            var folders = _factory.CreateFolderApi(signIn);

            // Without a parent hash the folder is created directly under the user's root folder.
            var talks = await folders.CreateFolderAsync(adaId, "Talks");
            var year = await folders.CreateFolderAsync(adaId, "2026", talks.Hash);
            var root = await folders.GetRootFolderAsync(adaId);

            Assert.Equal(root.Hash, talks.ParentFolder.Hash);
            Assert.Equal("Talks", year.ParentFolder.Name);
            // The parent summary returned with the child already counts that child, so Talks
            // reports one subfolder.
            Assert.Equal(1, year.ParentFolder.SubFolderCount);
            Assert.Equal(adaId, root.Owner.ObsaDexId);
        }

        [Fact]
        public async Task EntitlementsAndInstanceInformation()
        {
            // The results are keyed by the requested entitlement names, with values compared
            // against EntitlementsApiConstants.
            var entitlements = await _factory.CreateEntitlementsApi(_fixture.SignIn()).GetEntitlementsAsync(new[] { "editor", "recorder" });
            // The instance API takes no token provider, so server information is read without
            // signing in.
            var instance = await _factory.CreateInstanceApi().GetServerInformationAsync();

            Assert.Equal(EntitlementsApiConstants.Enabled, entitlements["editor"]);
            Assert.Equal(EntitlementsApiConstants.Disabled, entitlements["recorder"]);
            Assert.False(string.IsNullOrEmpty(instance.ClientId));
        }
    }
}
