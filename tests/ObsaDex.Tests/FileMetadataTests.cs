/*
 * Uploads a small file per test to the shared cloud services, then sets metadata entries both
 * singly and as a batch, queries several ids at once after creating a thumbnail, and fills entries
 * from an XMP supporting file. Api builds a new client around a new SignIn() result on every call.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Reading and writing a stored file's metadata through FileMetadataApi.</summary>
    [Collection(CloudServicesCollection.Name)]
    public class FileMetadataTests
    {
        private readonly CloudServicesFixture _fixture;

        public FileMetadataTests(CloudServicesFixture fixture) => _fixture = fixture;

        private FileMetadataApi Api() => new FileMetadataApi(_fixture.SignIn(), new Uri(_fixture.Address));

        [Fact]
        public async Task EntriesSetAreReadBack()
        {
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(8), "described.bin");
            var api = Api();

            // Title is set twice, first in an array and then as a single entry. Reading back
            // "Second", with Single finding just one title, means a set replaces an entry of the
            // same name instead of adding another.
            await api.SetAsync(file.Id, new[] { new MetadataEntry { Name = "title", Value = "First" } });
            await api.SetAsync(file.Id, new MetadataEntry { Name = "title", Value = "Second" });
            var metadata = await api.GetAsync(file.Id);

            Assert.True(metadata.IsReady);
            // The uploaded file's ContentUrl is a string while the metadata's is a Uri, hence the
            // AbsoluteUri comparison.
            Assert.Equal(file.ContentUrl, metadata.ContentUrl.AbsoluteUri);
            Assert.Equal("Second", metadata.Metadata.Single(m => m.Name == "title").Value);
        }

        [Fact]
        public async Task BatchQueryDropsUnknownIdsAndReadsThumbnails()
        {
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(8), "batched.bin");
            var address = new Uri(_fixture.Address);
            // The same address serves as both base URLs that ThumbnailApi takes.
            await new ThumbnailApi(address, address, _fixture.SignIn())
                .CreateThumbnailAsync(file.Id, new ThumbnailRequestInfo { FileName = "cover.png" });

            // The unknown id comes first, yet the result must hold only the uploaded file, so
            // unknown ids are dropped rather than raising an error.
            var results = await Api().GetAsync(new[] { "no-such-file", file.Id });

            Assert.Equal(file.Id, results.Single().Id);
        }

        [Fact]
        public async Task XmpSupportingFileFillsTheEntriesAndMustBeXml()
        {
            // The dc:creator element is expected to become an entry named creator, without its
            // namespace prefix.
            const string xmp = "<x:xmpmeta xmlns:x='adobe:ns:meta/'><rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>" +
                               "<rdf:Description xmlns:dc='http://purl.org/dc/elements/1.1/'><dc:creator>Ada</dc:creator>" +
                               "</rdf:Description></rdf:RDF></x:xmpmeta>";
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(8), "tagged.bin");
            var client = new StorageClientFactory(_fixture.Address).Create(_fixture.SignIn());
            var xmpFile = await client.UploadAndCompleteSupportingFileAsync(
                new MemoryStream(Encoding.UTF8.GetBytes(xmp)), "tagged.xmp", file.Id, SupportingFileType.Xmp);
            // The upload of non-XML content is accepted. The refusal comes later, from
            // UpdateFromXmpAsync, as RequestFormatException.
            var notXml = await client.UploadAndCompleteSupportingFileAsync(
                new MemoryStream(Encoding.UTF8.GetBytes("not xml")), "broken.xmp", file.Id, SupportingFileType.Xmp);
            var api = Api();

            await api.UpdateFromXmpAsync(file.Id, xmpFile.Id);

            Assert.Equal("Ada", (await api.GetAsync(file.Id)).Metadata.Single(m => m.Name == "creator").Value);
            await Assert.ThrowsAsync<RequestFormatException>(() => api.UpdateFromXmpAsync(file.Id, notXml.Id));
        }
    }
}
