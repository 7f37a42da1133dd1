/*
 * Uploads files to the storage service in fixed-size chunks and wraps other storage operations. A
 * path or stream upload first asks StorageApi for a new file id. It then plans chunk metadata from
 * ChunkSize, reads and groups the chunks by ChunksPerRequest, and sends the groups concurrently,
 * up to MaxConcurrentRequestsPerUpload at a time. Finally it calls complete and looks up the
 * content URI. UploadProgressChanged is raised as batches are started, and UploadCompleted is
 * raised once completion succeeds. MultiplexingHint, SharedStorageId and ShouldGenerateAssessment
 * are read when a call builds its request model, so changing them affects only later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Apis.Utility;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	public class StorageClient : IStorageClient
	{
		/// <summary>
		/// Number of chunks grouped into one upload request; the ChunksPerRequest setter keeps it
		/// between 1 and MaxNumChunksPerRequest.
		/// </summary>
		private uint _chunksPerRequest = 1;
		private int _chunkSize;

		public int ChunkSize
		{
			get { return _chunkSize; }
			set
			{
				// Only the upper bound is enforced. The value is used both to plan the expected
				// chunks and to find each chunk's offset in the stream, so it must not change
				// while an upload is running.
				if (value > MaxChunkSize)
					throw new ArgumentOutOfRangeException(nameof(value), $"The max chunk size allowed is {MaxChunkSize}");

				_chunkSize = value;
			}
		}

		public int MaxQueuedChunks { get; set; }
		public int MaxConcurrentRequestsPerUpload { get; set; }

		public event EventHandler<UploadProgressEventArgs> UploadProgressChanged;

		protected virtual void OnUploadProgressChanged(UploadProgressEventArgs e)
		{
			// Copying the delegate first means a handler removed on another thread between the
			// null check and the call cannot cause a NullReferenceException. Because earlier
			// awaits use ConfigureAwait(false), handlers may run on a thread-pool thread.
			var handler = UploadProgressChanged;
			if (handler != null) handler(this, e);
		}

		public IMultiplexingHint MultiplexingHint { get; set; }

		public bool ShouldGenerateAssessment { get; set; }

		public string SharedStorageId { get; set; }

		public event EventHandler<UploadCompletedEventArgs> UploadCompleted;

		/// <summary>
		/// Not async, so invalid arguments throw directly to the caller instead of faulting the
		/// returned task.
		/// </summary>
		public Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
				throw new ArgumentException("FileId cannot be null or whitespace.", nameof(fileId));

			if (string.IsNullOrWhiteSpace(newObsaDexId))
				throw new ArgumentException("NewObsaDexId cannot be null or whitespace.", nameof(newObsaDexId));

			var storageApi = StorageApi;
			return storageApi.ChangeFileOwnerAsync(fileId, newObsaDexId);
		}

		protected virtual void OnUploadComplete(UploadCompletedEventArgs e)
		{
			var handler = UploadCompleted;
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// 4194304 bytes (4 MiB) is the largest ChunkSize accepted and also the constructor's
		/// default.
		/// </summary>
		public static readonly int MaxChunkSize = 4194304;
		public static readonly int DefaultNumUploadThreads = 4;
		public static readonly int DefaultMaxUploadRetries = 3;
		public static readonly int MaxNumChunksPerRequest = 16;
		/// <summary>
		/// 4 × 16 = 64; the constructor assigns this to MaxQueuedChunks.
		/// </summary>
		public static readonly int DefaultMaxQueuedChunks = 4*MaxNumChunksPerRequest;

		/// <summary>
		/// Every storage call reads this property when it runs, so an instance assigned after
		/// construction is used by later calls.
		/// </summary>
		public IObsaDexStorageApi StorageApi { get; set; }

		private readonly string _storageApiBaseUrl;
		private readonly IOauth2AccessTokenProvider _accessTokenProvider;

		public StorageClient(IOauth2AccessTokenProvider accessTokenProvider, string storageApiBaseUrl = null)
		{
			// ChunkSize goes through its setter, so this default must stay within MaxChunkSize.
			// These defaults are set before the null check, which throws InvalidOperationException
			// rather than ArgumentNullException.
			ChunkSize = MaxChunkSize;
			MaxQueuedChunks = DefaultMaxQueuedChunks;
			MaxConcurrentRequestsPerUpload = DefaultNumUploadThreads;

			if (accessTokenProvider == null)
				throw new InvalidOperationException("AccessTokenProvider cannot be null");

			// A null base URL falls back to ApiUrls.StorageBaseUrl; an empty string is kept as
			// given.
			_storageApiBaseUrl = (storageApiBaseUrl != null) ? storageApiBaseUrl : ApiUrls.StorageBaseUrl;
			_accessTokenProvider = accessTokenProvider;
			StorageApi = new ObsaDexStorageApi(_accessTokenProvider, _storageApiBaseUrl);
		}

		public Task<ObsaDexFile> UploadAndCompleteAsync(string filePath, IFile file)
		{
			return UploadAndCompleteAsync(filePath, CancellationToken.None, file);
		}

		public Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(string filePath, string parentFileId,
			string supportingFileType, IFile file)
		{
			return UploadAndCompleteSupportingFileAsync(filePath, parentFileId, supportingFileType, CancellationToken.None, file);
		}

		/// <summary>
		/// A missing file throws FileNotFoundException before any storage request is made. The
		/// opened stream is disposed when the upload finishes or throws.
		/// </summary>
		public async Task<ObsaDexFile> UploadAndCompleteAsync(string filePath, CancellationToken token, IFile file)
		{
			if (!await file.ExistsAsync(filePath).ConfigureAwait(false))
			{
				throw new FileNotFoundException(String.Format("Could not find file {0} to upload", filePath));
			}
			using (var fileStream = await file.OpenReadAsync(filePath).ConfigureAwait(false))
			{
				return await UploadAndCompleteAsync(fileStream, Path.GetFileName(filePath), token).ConfigureAwait(false);
			}
		}

		public Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(string filePath, string parentFileId,
			string supportingFileType, CancellationToken token, IFile file)
		{
			return UploadSupportingFilePrivateAsync(filePath, parentFileId, supportingFileType, token, file);
		}

		public Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName)
		{
			return UploadAndCompleteAsync(stream, fileName, CancellationToken.None);
		}

		public Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(Stream stream, string fileName, string parentFileId, string supportingFileType)
		{
			return UploadAndCompleteSupportingFileAsync(stream, fileName, parentFileId, supportingFileType, CancellationToken.None);
		}

		public Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName, CancellationToken token)
		{
			return UploadPrivateAsync(stream, fileName, token);
		}

		public Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(Stream stream, string fileName, string parentFileId,
			string supportingFileType, CancellationToken token)
		{
			return UploadSupportingFilePrivateAsync(stream, fileName, parentFileId, supportingFileType, token);
		}

		private async Task<ObsaDexFile> UploadSupportingFilePrivateAsync(string filePath, string parentFileId,
			string supportingFileType, CancellationToken token, IFile file)
		{
			if (!await file.ExistsAsync(filePath).ConfigureAwait(false))
			{
				throw new FileNotFoundException(String.Format("Could not find file {0} to upload", filePath));
			}
			using (var fileStream = await file.OpenReadAsync(filePath).ConfigureAwait(false))
			{
				return await UploadSupportingFilePrivateAsync(fileStream, Path.GetFileName(filePath), parentFileId, supportingFileType, token).ConfigureAwait(false);
			}
		}

		private Task<ObsaDexFile> UploadPrivateAsync(Stream stream, string fileName, CancellationToken token)
		{
			return UploadAndCompleteAsync(stream, fileName, token, CreateNewUploadDetails(fileName));
		}

		/// <summary>
		/// Builds the details for a file attached to parentFileId; unlike CreateNewUploadDetails,
		/// it does not check fileName.
		/// </summary>
		private Task<ObsaDexFile> UploadSupportingFilePrivateAsync(Stream stream, string fileName, string parentFileId, string supportingFileType, CancellationToken token)
		{
			var uploadDetails = new NewUploadDetails(fileName, parentFileId, supportingFileType)
			{
				MultiplexingHint = MultiplexingHint,
				SharedStorageId = SharedStorageId,
				ShouldGenerateAssessment = ShouldGenerateAssessment
			};

			return UploadAndCompleteAsync(stream, fileName, token, uploadDetails);
		}



		public async Task<NewResult> NewUploadAsync(string fileName)
		{
			return await NewUploadAsync(CreateNewUploadDetails(fileName)).ConfigureAwait(false);
		}

		public async Task<NewResult> NewUploadAsync(NewUploadDetails uploadDetails)
		{
			return await StorageApi.NewUploadAsync(uploadDetails).ConfigureAwait(false);
		}

		private NewUploadDetails CreateNewUploadDetails(string fileName)
		{
			// Rejects null, empty or whitespace names before any request is sent.
			if (string.IsNullOrWhiteSpace(fileName))
			{
				throw new ArgumentException("File name was null or whitespace.");
			}

			return new NewUploadDetails(fileName)
			{
				MultiplexingHint = MultiplexingHint,
				SharedStorageId = SharedStorageId,
				ShouldGenerateAssessment = ShouldGenerateAssessment,
			};
		}

		private async Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName, CancellationToken token, NewUploadDetails uploadDetails)
		{
			// The first request returns the FileId that every chunk upload and the completion call
			// are addressed to.
			var storageFileId = (await NewUploadAsync(uploadDetails).ConfigureAwait(false)).FileId;
			return await UploadAndCompleteAsync(stream, fileName, token, storageFileId).ConfigureAwait(false);
		}

		/// <summary>
		/// Public, so a caller can upload chunks for a FileId from NewUploadAsync and then call
		/// CompleteAsync separately. The returned list is the same metadata that
		/// UploadAndCompleteAsync passes to CompleteAsync.
		/// </summary>
		public async Task<List<ChunkMetadata>> UploadFileChunksAsync(Stream stream, string fileName, CancellationToken token, string storageFileId)
		{
			// Length and Seek are used below, so a stream that cannot seek, such as a network
			// stream, is refused.
			if (!stream.CanRead || !stream.CanSeek)
			{
				throw new ArgumentException("Unsupported stream type given.");
			}

			var totalBytes = stream.Length;
			// A zero-progress event is raised before any chunk is read, so listeners learn
			// TotalBytes up front.
			OnUploadProgressChanged(new UploadProgressEventArgs(fileName, totalBytes, 0));

			// The calculator gets the same ChunkSize that ReadChunkFromStream uses, which keeps
			// each metadata Index consistent with its byte offset.
			var expectedChunkProducer = new ExpectedChunkCalculator(ChunkSize);
			var expectedChunks = expectedChunkProducer.Calculate(totalBytes);

			await UploadChunksAsync(storageFileId, stream, expectedChunks, fileName, totalBytes, token).ConfigureAwait(false);
			return expectedChunks;
		}

		public async Task<ObsaDexFile> CompleteAsync(string fileName, string storageFileId, List<ChunkMetadata> expectedChunks)
		{
			// The completion request comes first. UploadCompleted is raised only after it succeeds
			// but before the content URI lookup, so the event can fire even if that lookup then
			// throws.
			await StorageApi.CompleteAsync(storageFileId, expectedChunks, ConflictHandlingMode.ForceReUpload).ConfigureAwait(false);

			OnUploadComplete(new UploadCompletedEventArgs(fileName));

			var contentUri = await GetContentUriAsync(storageFileId).ConfigureAwait(false);
			return new ObsaDexFile
			{
				Id = storageFileId,
				ContentUrl = contentUri.AbsoluteUri
			};
		}

		public async Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName, CancellationToken token, string storageFileId)
		{
			var chunks = await UploadFileChunksAsync(stream, fileName, token, storageFileId).ConfigureAwait(false);
			return await CompleteAsync(fileName, storageFileId, chunks).ConfigureAwait(false);
		}

		public async Task<Uri> GetContentUriAsync(string fileId)
		{
			// Only null is rejected here; an empty or whitespace id goes on to the metadata
			// request.
			if (fileId == null)
				throw new ArgumentNullException(nameof(fileId), "FileId cannot be null.");

			var metadata = await StorageApi.GetFileMetadataAsync(fileId).ConfigureAwait(false);
			return metadata.ContentUri;
		}

		public Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl)
		{
			return CreateFileFromUrlAsync(fileUrl, string.Empty, string.Empty);
		}

		public Task<ObsaDexFile> CreateFileFromUrlAysnc(string fileUrl, string contentType)
		{
			return CreateFileFromUrlAsync(fileUrl, string.Empty, contentType);
		}

		public async Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl, string fileName, string contentType)
		{
			Uri result;
			// The URL must parse as absolute, so a relative path like files/a.txt throws; the
			// original string, not the parsed Uri, is sent. No bytes pass through this client, so
			// no progress or completion events are raised.
			if (!Uri.TryCreate(fileUrl, UriKind.Absolute, out result))
				throw new ArgumentException("fileUrl must be a valid URI.", nameof(fileUrl));
			var storageApi = StorageApi;
			var urlModel = new NewUploadFromUrlDetails {FileUrl = fileUrl , MultiplexingHint = MultiplexingHint, ShouldGenerateAssessment = ShouldGenerateAssessment, ContentType = contentType, FileName = fileName};
			var newResult = await storageApi.NewUploadFromUrlAsync(urlModel).ConfigureAwait(false);

			return new ObsaDexFile
			{
				Id = newResult.FileId,
				ContentUrl = newResult.FileUri
			};
		}
		
		public async Task<ObsaDexFile> CreateFileFromDestinationAndPublishIdAsync(string destinationId, string publishId)
		{
			if (string.IsNullOrWhiteSpace(destinationId))
				throw new ArgumentException("DestinationId cannot be null or empty.", nameof(destinationId));
			if (string.IsNullOrWhiteSpace(publishId))
				throw new ArgumentException("PublishId cannot be null or empty.", nameof(publishId));

			var newResult =
				await
					StorageApi.NewUploadFromDestinationAndPublishIdAsync(new NewUploadFromDestinationAndPublishDetails
				{
					DestinationId = destinationId,
					PublishId = publishId,
					MultiplexingHint = MultiplexingHint,
					ShouldGenerateAssessment = ShouldGenerateAssessment
				}).ConfigureAwait(false);

			return new ObsaDexFile
			{
				Id = newResult.FileId,
				ContentUrl = newResult.FileUri
			};
		}


		public async Task<bool> IsFileCompleteAsync(string fileId)
		{
			// Async, so this ArgumentException faults the returned task rather than throwing at
			// the call.
			if(string.IsNullOrWhiteSpace(fileId))
				throw new ArgumentException("FileId cannot be null or whitespace.", nameof(fileId));

			var metadata = await StorageApi.GetFileMetadataAsync(fileId).ConfigureAwait(false);
			return metadata.IsComplete;
		}

		public async Task<ObsaDexFile> CopyFileAsync(string existingFileId)
		{
			// The copy request carries ShouldGenerateAssessment but not MultiplexingHint or
			// SharedStorageId.
			var newResult = await StorageApi.CopyFileAsync(new CopyFileDetails
			{
				ExistingFileId = existingFileId,
				ShouldGenerateAssessment = ShouldGenerateAssessment,
			}).ConfigureAwait(false);
			return new ObsaDexFile
			{
				ContentUrl = newResult.FileUri,
				Id = newResult.FileId,
			};
		}

		public Task DeleteFileAsync(string fileId)
		{
			// Checked before the call, so an invalid id throws synchronously.
			if (string.IsNullOrWhiteSpace(fileId))
				throw new ArgumentException("FileId cannot be null or whitespace.", nameof(fileId));

			return StorageApi.DeleteFileAsync(fileId);
		}

		public uint ChunksPerRequest
		{
			get { return _chunksPerRequest; }
			set
			{
				 // Accepted range is 1 to MaxNumChunksPerRequest (16). The value is read when
				 // UploadChunksAsync builds its ChunkBatcher.
				 if(value == 0)
					throw new ArgumentException("Chunks per request cannot be 0.", nameof(value));
				 if(value > MaxNumChunksPerRequest)
					throw new ArgumentException($"Chunks per request cannot exceed {MaxNumChunksPerRequest}", nameof(value));

				_chunksPerRequest = value;
			}
		}

		private async Task UploadChunksAsync(string fileId, Stream stream,
			IEnumerable<ChunkMetadata> chunks, string filename, long totalBytes, CancellationToken token)
		{
			var chunkBatcher = new ChunkBatcher(ChunksPerRequest);

			// Deferred: a chunk's bytes are read only when the batcher enumerates this sequence,
			// and every read repositions the one shared stream.
			var chunkStreamer = chunks.Select(chunkMetaData => ReadChunkFromStream(fileId, stream, chunkMetaData));

			var chunkBatches = chunkBatcher.PartitionChunksIntoBatches(chunkStreamer);

			// Limits how many batch uploads are in flight. With the defaults of 4 slots and 1
			// chunk of up to 4194304 bytes per request, at most 4 requests run at once, and the
			// loop waits for a free slot before starting the next.
			using (var throttlingSemaphore = new SemaphoreSlim(MaxConcurrentRequestsPerUpload))
			{
				var tasks = new List<Task>();
				long bytesSent = 0;
				foreach (var batch in chunkBatches)
				{
					// Cancellation is checked once per batch; WaitAsync also observes the token
					// while all slots are busy.
					token.ThrowIfCancellationRequested();

					await throttlingSemaphore.WaitAsync(token).ConfigureAwait(false);
					// Copied into locals that the lambda captures, so each task uploads its own
					// batch and releases the same semaphore.
					var localBatch = batch;
					var semaphore = throttlingSemaphore;

					Task task = Task.Run(async () =>
					{
						// The slot is freed whether the upload succeeds or fails; a failure surfaces
						// at WhenAll.
						try
						{
							await localBatch.UploadToAsync(this.StorageApi).ConfigureAwait(false);
						}
						finally
						{
							semaphore.Release();
						}
					}, token);

					tasks.Add(task);
					// A batch counts as sent as soon as its task is started, not when its request
					// finishes, so progress can run ahead of the actual uploads.
					bytesSent += batch.Size;
					OnUploadProgressChanged(new UploadProgressEventArgs(filename, totalBytes, bytesSent));
				}

				// Waits for every started batch. A failed upload surfaces here as an exception,
				// after the loop has already started every remaining batch.
				await Task.WhenAll(tasks.ToArray()).ConfigureAwait(false);
			}
		}

		private ChunkData ReadChunkFromStream(string fileId, Stream stream, ChunkMetadata chunkMetadata)
		{
			// The offset comes from the index, so chunks can be read in any order regardless of
			// the stream's current position; for example, with ChunkSize 4194304, chunk 2 starts
			// at byte 8388608.
			stream.Seek(chunkMetadata.Index*ChunkSize, SeekOrigin.Begin);
			var bytes = ReadBytes(stream, chunkMetadata.SizeInBytes);
			return new ChunkData(fileId, chunkMetadata.Index, bytes);
		}

		private static byte[] ReadBytes(Stream stream, int bytes)
		{
			// Stream.Read may return fewer bytes than asked, so the loop keeps filling the rest of
			// the buffer; for example, a request for 10 bytes may take reads of 6 and then 4.
			var buffer = new byte[bytes];
			var totalRead = 0;
			while (totalRead < bytes)
			{
				var read = stream.Read(buffer, totalRead, bytes - totalRead);
				// A zero-byte read means the stream ended before the planned chunk size, for
				// example when the file shrank after Length was read; this is reported as an
				// ArgumentException.
				if (read == 0)
				{
					throw new ArgumentException(
						$"Expected stream to contain {bytes} more bytes, but hit end of stream after {totalRead} bytes");
				}
				totalRead += read;
			}

			return buffer;
		}
	}
}
