/*
 * Uploads files, puts them into a seeded team-site destination and follows the resulting job to a
 * publish. The tests then check the publish's details and bytes, destination filtering by action
 * and type, folder listing with paging, creating a stored file back from a publish, and removing a
 * destination. Each test uses its own names or a random folder because the destination is shared
 * by every test on the server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Publishing stored files to a user's destinations through LibraryApi.</summary>
    [Collection(CloudServicesCollection.Name)]
    public class LibraryTests
    {
        /// <summary>
        /// Seeded destination id that every publish goes to; the filter test expects it alongside
        /// ada-onedrive.
        /// </summary>
        private const string TeamSite = "ada-sharepoint";
        private readonly CloudServicesFixture _fixture;

        public LibraryTests(CloudServicesFixture fixture) => _fixture = fixture;

        private LibraryApi Api() => new LibraryApi(_fixture.SignIn(), _fixture.ApiConfig);

        /// <summary>
        /// Uploads the bytes, asks for them to be put in the team site under the given name and
        /// folder, and reads the job once right after. The tests expect that single read to show
        /// Completed, with no polling.
        /// </summary>
        private async Task<Job> PublishAsync(string name, string folder, byte[] bytes)
        {
            var file = await Uploads.UploadAsync(_fixture, bytes, name);
            var api = Api();
            var put = await api.PutFileInDestinationAsync(new PutFileRequest
            {
                DestinationId = TeamSite, FileId = file.Id, Name = name, Folder = folder
            });
            return await api.GetJobAsync(put.JobId);
        }

        [Fact]
        public async Task PublishedFileCompletesItsJobAndIsDescribed()
        {
            var job = await PublishAsync("report.bin", "reports", Uploads.Bytes(12));

            var publish = await Api().GetPublishAsync(TeamSite, job.PublishId);

            Assert.Equal(JobStatus.Completed, job.Status);
            Assert.Equal(("report.bin", "reports", PublishType.File), (publish.Name, publish.Folder, publish.Type));
            Assert.Equal(Uploads.Bytes(12), await Uploads.DownloadAsync(publish.ContentUrl));
        }

        [Fact]
        public async Task DestinationsFilterByActionAndType()
        {
            var api = Api();

            var publishing = await api.GetUserDestinationsAsync(DestinationAction.Publish, DestinationAction.List);
            // Asking for Relay as well still yields only ada-onedrive for this user.
            var oneDrive = await api.GetUserDestinationsAsync(DestinationType.OneDriveForBusiness, DestinationType.Relay);
            var listing = await api.GetUserDestinationsAsync(new[] { DestinationAction.List },
                new[] { DestinationType.SharePointTeamSite, DestinationType.OneDriveForBusiness });

            Assert.Equal(AuthStandard.AuthHeader, publishing.Single(d => d.Id == TeamSite).AuthStandard);
            Assert.Equal("ada-onedrive", oneDrive.Single().Id);
            // The two destinations are expected in this order: ada-onedrive first, then the team
            // site.
            Assert.Equal(new[] { "ada-onedrive", TeamSite }, listing.Select(d => d.Id));
        }

        [Fact]
        public async Task PublishesAreListedByFolderAndPage()
        {
            // A random folder keeps publishes from other tests and earlier runs out of the counts.
            var folder = Guid.NewGuid().ToString("N");
            foreach (var name in new[] { "a.bin", "b.bin", "c.bin" })
                await PublishAsync(name, folder, Uploads.Bytes(2));
            var api = Api();

            var all = await api.ListPublishesAsync(TeamSite, folder);
            // Skip 1 and Take 1 return only b.bin, while TotalCount stays 3, counting the whole
            // folder rather than the page.
            var page = await api.ListPublishesAsync(TeamSite, folder, new LibraryApiPaginationOption { Skip = 1, Take = 1 });

            Assert.Equal(3, all.TotalCount);
            Assert.Equal(new[] { "a.bin", "b.bin", "c.bin" }, all.Publishes.Select(p => p.Name));
            Assert.Equal((3, "b.bin"), (page.TotalCount, page.Publishes.Single().Name));
            // Without a folder, every publish in the destination counts, including those of other
            // tests, hence at least 3.
            Assert.True((await api.ListPublishesAsync(TeamSite)).TotalCount >= 3);
        }

        [Fact]
        public async Task FileFromAPublishHoldsItsBytesAndNeedsThePublishId()
        {
            var job = await PublishAsync("shared.bin", "", Uploads.Bytes(9));
            var client = new StorageClientFactory(_fixture.Address).Create(_fixture.SignIn());

            var file = await client.CreateFileFromDestinationAndPublishIdAsync(TeamSite, job.PublishId);

            Assert.Equal(Uploads.Bytes(9), await Uploads.DownloadAsync(file.ContentUrl));
            // A blank publish id is expected to be refused with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => client.CreateFileFromDestinationAndPublishIdAsync(TeamSite, " "));
        }

        [Fact]
        public async Task RemovedDestinationIsGoneOnTheSecondTry()
        {
            // Signs in as Bob, whose destinations include bob-relay. Removal gives true once and
            // false after that, so a missing destination is not an error. Because the removal
            // persists on the shared server, the first assertion holds only once per fixture.
            var api = new LibraryApi(_fixture.SignIn(CloudServicesFixture.BobEmail, CloudServicesFixture.BobPassword), _fixture.ApiConfig);

            Assert.True(await api.RemoveDestinationAsync("bob-relay"));
            Assert.False(await api.RemoveDestinationAsync("bob-relay"));
        }
    }
}
