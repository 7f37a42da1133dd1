/*
 * Requests thumbnails for an uploaded file through ThumbnailApi and checks where they are served
 * and when they become ready. A thumbnail fetched before creation reports not ready, and the same
 * object reports ready after CreateThumbnailsAsync, so readiness is checked anew on each call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Requesting thumbnails through ThumbnailApi.</summary>
    [Collection(CloudServicesCollection.Name)]
    public class ThumbnailTests
    {
        private readonly CloudServicesFixture _fixture;

        public ThumbnailTests(CloudServicesFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task RequestedThumbnailsAreServedFromTheFileContentFolder()
        {
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(8), "video.mp4");
            var address = new Uri(_fixture.Address);
            // The same server address serves as both base URIs.
            var api = new ThumbnailApi(address, address, _fixture.SignIn());
            var before = await api.GetThumbnailAsync(file.Id, "small", "frame.png");
            Assert.False(await before.IsReadyAsync());

            // The second request sets no Folder, so its thumbnail sits directly in the content
            // folder.
            var thumbnails = (await api.CreateThumbnailsAsync(file.Id, new[]
            {
                new ThumbnailRequestInfo { Folder = "small", FileName = "frame.png" },
                new ThumbnailRequestInfo { FileName = "cover.png" }
            })).ToList();

            // Keeps ContentUrl up to and including its last slash: for content ending in
            // x/video.mp4, the folder ends in x/.
            var folder = file.ContentUrl.Substring(0, file.ContentUrl.LastIndexOf('/') + 1);
            Assert.Equal(new[] { folder + "small/frame.png", folder + "cover.png" }, thumbnails.Select(t => t.Url));
            // The object fetched before creation now reports ready.
            Assert.True(await before.IsReadyAsync());
            Assert.True(await thumbnails[1].IsReadyAsync());
        }
    }
}
