/*
 * Runs StorageClient uploads against the shared server and downloads the results to compare bytes.
 * The private Client helper builds a client from StorageClientFactory, by default with the
 * fixture's sign-in and optionally with a shared storage ID. Tests tune ChunkSize,
 * ChunksPerRequest or MaxConcurrentRequestsPerUpload before uploading. The Uploads class holds
 * helpers that other test files also use: deterministic test bytes, a one-call upload as the
 * default user, and an HTTP download. ThreeBytesAtATime feeds chunk uploads through short reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Uploading and handling stored files through StorageClientFactory and StorageClient.</summary>
    [Collection(CloudServicesCollection.Name)]
    public class StorageTests
    {
        private readonly CloudServicesFixture _fixture;

        public StorageTests(CloudServicesFixture fixture) => _fixture = fixture;

        /// <summary>
        /// A null provider falls back to a fresh default sign-in, and a null sharedStorageId leaves
        /// shared storage unset in the config.
        /// </summary>
        private IStorageClient Client(IOauth2AccessTokenProvider provider = null, string sharedStorageId = null) =>
            new StorageClientFactory(_fixture.Address).Create(provider ?? _fixture.SignIn(),
                new StorageClientConfig { SharedStorageId = sharedStorageId });

        [Fact]
        public async Task UploadInChunksComesBackByteForByte()
        {
            var bytes = Uploads.Bytes(45);
            var client = Client();
            // With 45 bytes, 10-byte chunks and 2 chunks per request, the requests carry 20, 20
            // and 5 bytes.
            client.ChunkSize = 10;
            client.ChunksPerRequest = 2;
            var progress = new List<long>();
            client.UploadProgressChanged += (_, e) => progress.Add(e.BytesSent);

            var file = await client.UploadAndCompleteAsync(new MemoryStream(bytes), "chunks.bin");

            Assert.Equal(bytes, await Uploads.DownloadAsync(file.ContentUrl));
            // Progress reports 0 first, then the running total after each request: 0, 20, 40, 45.
            Assert.Equal(new long[] { 0, 20, 40, 45 }, progress);
        }

        [Fact]
        public async Task PathOverloadAndSupportingFileComplete()
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, Uploads.Bytes(30));
            var client = Client();

            var file = await client.UploadAndCompleteAsync(path, new FileWrap());
            // The supporting file is uploaded from the same path and linked to file.Id as its
            // thumbnail, so its content equals the original bytes.
            var thumbnail = await client.UploadAndCompleteSupportingFileAsync(path, file.Id, SupportingFileType.Thumbnail, new FileWrap());

            Assert.True(await client.IsFileCompleteAsync(file.Id));
            Assert.True(await client.IsFileCompleteAsync(thumbnail.Id));
            Assert.Equal(File.ReadAllBytes(path), await Uploads.DownloadAsync(thumbnail.ContentUrl));
            File.Delete(path);
        }

        [Fact]
        public async Task CopyAndFileFromUrlHoldTheSameBytes()
        {
            var client = Client();
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(20), "source.bin");

            var copy = await client.CopyFileAsync(file.Id);
            var fromUrl = await client.CreateFileFromUrlAsync(file.ContentUrl);

            // A copy gets a new ID of its own but holds the same content.
            Assert.NotEqual(file.Id, copy.Id);
            // Bytes is deterministic, so a fresh Bytes(20) equals what was uploaded.
            Assert.Equal(Uploads.Bytes(20), await Uploads.DownloadAsync(copy.ContentUrl));
            Assert.Equal(Uploads.Bytes(20), await Uploads.DownloadAsync(fromUrl.ContentUrl));
        }

        [Fact]
        public async Task DeletedFileHasNoContentUri()
        {
            var client = Client();
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(5), "doomed.bin");

            await client.DeleteFileAsync(file.Id);

            // After deletion, asking for the content URI throws InvalidCloudFileException.
            await Assert.ThrowsAsync<InvalidCloudFileException>(() => client.GetContentUriAsync(file.Id));
        }

        [Fact]
        public async Task ChangeFileOwnerNeedsTheAdminScope()
        {
            var file = await Uploads.UploadAsync(_fixture, Uploads.Bytes(5), "owned.bin");
            const string bobId = "10000000000000000000000000000002";

            // The default sign-in lacks the admin scope, so the owner change is forbidden; the
            // same call with Admin added succeeds, and the metadata names the new owner.
            await Assert.ThrowsAsync<ForbiddenException>(() => Client().ChangeFileOwnerAsync(file.Id, bobId));
            var metadata = await Client(_fixture.SignIn(scopes: new[] { ApiScopes.Public, ApiScopes.Admin }))
                .ChangeFileOwnerAsync(file.Id, bobId);

            Assert.Equal(bobId, metadata.ObsaDexId);
        }

        [Fact]
        public async Task CompleteWithAChunkMissingNamesIt()
        {
            var client = Client();
            client.ChunkSize = 10;
            var fileId = (await client.NewUploadAsync("short.bin")).FileId;
            // With 10-byte chunks the 15 bytes fill chunk indices 0 and 1, and the returned list
            // is later passed to CompleteAsync.
            var chunks = await client.UploadFileChunksAsync(new MemoryStream(Uploads.Bytes(15)), "short.bin", CancellationToken.None, fileId);
            // Claims a chunk at index 2 that was never uploaded, so completion must report exactly
            // that chunk as missing.
            chunks.Add(new ChunkMetadata { Index = 2, SizeInBytes = 10 });

            var error = await Assert.ThrowsAsync<MissingChunksException>(() => client.CompleteAsync("short.bin", fileId, chunks));

            Assert.Equal(2, error.MissingChunks.Single().Index);
        }

        [Fact]
        public async Task SharedStorageIdMustBeKnown()
        {
            // An upload under the known team-storage ID succeeds, and the file is then visible to
            // a client with no shared storage ID.
            var file = await Client(sharedStorageId: "team-storage").UploadAndCompleteAsync(new MemoryStream(Uploads.Bytes(3)), "team.bin");

            Assert.True(await Client().IsFileCompleteAsync(file.Id));
            await Assert.ThrowsAsync<InvalidCloudFileException>(
                () => Client(sharedStorageId: "no-such-storage").UploadAndCompleteAsync(new MemoryStream(Uploads.Bytes(3)), "lost.bin"));
        }

        [Fact]
        public async Task FailingChunkRequestsEndTheUploadWithAnException()
        {
            var client = Client();
            client.ChunkSize = 1;
            client.MaxConcurrentRequestsPerUpload = 2;

            // ChunkSize 1 splits six bytes into six chunk requests, two in flight at a time, all
            // aimed at a file ID the server does not know, so each one fails.
            var upload = client.UploadAndCompleteAsync(new MemoryStream(Uploads.Bytes(6)), "nowhere.bin", CancellationToken.None, "no-such-file");

            // WaitAsync turns a hang into a TimeoutException after 30 seconds, so the test passes
            // only if the failures end the upload instead of stalling it.
            await Assert.ThrowsAsync<InvalidCloudFileException>(() => upload.WaitAsync(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public async Task ChunksFromStreamsThatReadInPiecesArriveWhole()
        {
            var client = Client();
            var bytes = Uploads.Bytes(30);
            var fileId = (await client.NewUploadAsync("pieces.bin")).FileId;
            var chunks = Enumerable.Range(0, 3).Select(i => new ChunkMetadata { Index = i, SizeInBytes = 10 }).ToList();

            // Chunk 0 goes through the single-chunk call and chunks 1 and 2 through the multiple
            // call. Each stream starts at Index × 10 and yields at most 3 bytes per read, so the
            // API must keep reading until all 10 bytes of the chunk are in.
            await client.StorageApi.UploadFileChunkAsync(fileId, 0, new ThreeBytesAtATime(bytes, 0), 10);
            await client.StorageApi.UploadFileChunkMultipleAsync(fileId, chunks.Skip(1).ToDictionary(
                c => c, c => (IReadOnlyStreamWrap)new ThreeBytesAtATime(bytes, (int)c.Index * 10)));
            var file = await client.CompleteAsync("pieces.bin", fileId, chunks);

            Assert.Equal(bytes, await Uploads.DownloadAsync(file.ContentUrl));
        }

        /// <summary>A stream that, like a network stream, answers a read with fewer bytes than asked.</summary>
        private class ThreeBytesAtATime : IReadOnlyStreamWrap
        {
            private readonly MemoryStream _stream;

            /// <summary>
            /// The stream runs from offset to the end of the array, so it can hold more than one
            /// chunk; only the declared chunk size may be taken from it.
            /// </summary>
            public ThreeBytesAtATime(byte[] bytes, int offset) => _stream = new MemoryStream(bytes, offset, bytes.Length - offset);

            /// <summary>
            /// Caps each read at 3 bytes, so a 10-byte chunk takes reads of 3, 3, 3 and 1.
            /// </summary>
            public int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, Math.Min(count, 3));
        }
    }

    /// <summary>Uploads and downloads that the service tests share.</summary>
    internal static class Uploads
    {
        /// <summary>
        /// A single HttpClient serves every download.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Byte i is i × 7 truncated to a byte, so the values wrap: i = 40 gives 280, stored as 24.
        /// Equal counts always give equal arrays.
        /// </summary>
        public static byte[] Bytes(int count) => Enumerable.Range(0, count).Select(i => (byte)(i * 7)).ToArray();

        /// <summary>
        /// Signs in afresh as the fixture's default user for every upload.
        /// </summary>
        public static Task<ObsaDexFile> UploadAsync(CloudServicesFixture fixture, byte[] bytes, string fileName) =>
            new StorageClientFactory(fixture.Address).Create(fixture.SignIn()).UploadAndCompleteAsync(new MemoryStream(bytes), fileName);

        /// <summary>
        /// A plain GET of the content URL with no token attached.
        /// </summary>
        public static Task<byte[]> DownloadAsync(string url) => Http.GetByteArrayAsync(url);
    }
}
