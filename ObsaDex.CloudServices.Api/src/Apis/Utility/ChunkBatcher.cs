using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Apis.Utility
{
	/// <summary>
	/// Groups upload chunks into batches of at most a set number, each sent as one request.
	/// </summary>
	internal class ChunkBatcher
	{
		private readonly uint _chunksPerRequest;

		public ChunkBatcher(uint chunksPerRequest)
		{
			_chunksPerRequest = chunksPerRequest;
		}

		/// <summary>
		/// Lazy: a chunk is taken from the source only when its batch is reached.
		/// </summary>
		public IEnumerable<ChunkBatch> PartitionChunksIntoBatches(IEnumerable<ChunkData> chunks)
		{
			var batch = new List<ChunkData>();
			foreach (var chunk in chunks)
			{
				batch.Add(chunk);
				if (batch.Count == _chunksPerRequest)
				{
					yield return new ChunkBatch(batch);
					batch = new List<ChunkData>();
				}
			}
			if (batch.Count > 0)
			{
				yield return new ChunkBatch(batch);
			}
		}
	}

	internal class ChunkBatch
	{
		private readonly List<ChunkData> _chunks;

		public ChunkBatch(List<ChunkData> chunks)
		{
			_chunks = chunks;
		}

		/// <summary>
		/// The bytes of all the batch's chunks.
		/// </summary>
		public long Size => _chunks.Sum(c => (long)c.Size);

		/// <summary>
		/// One chunk goes as a single-chunk request, several as one multiple-chunk request. A failed
		/// request is sent again, the chunks read anew, up to StorageClient.DefaultMaxUploadRetries
		/// attempts in all.
		/// </summary>
		public async Task UploadToAsync(IObsaDexStorageApi storageApi)
		{
			for (var attempt = 1; ; attempt++)
			{
				try
				{
					await SendAsync(storageApi).ConfigureAwait(false);
					return;
				}
				catch when (attempt < StorageClient.DefaultMaxUploadRetries)
				{
				}
			}
		}

		private Task SendAsync(IObsaDexStorageApi storageApi)
		{
			var first = _chunks[0];
			if (_chunks.Count == 1)
			{
				return storageApi.UploadFileChunkAsync(first.FileId, first.Index,
					new ReadOnlyStreamWrap(first.GetChunkStream()), first.Size);
			}

			var chunks = _chunks.ToDictionary(
				c => new ChunkMetadata { Index = c.Index, SizeInBytes = c.Size },
				c => (IReadOnlyStreamWrap)new ReadOnlyStreamWrap(c.GetChunkStream()));
			return storageApi.UploadFileChunkMultipleAsync(first.FileId, chunks);
		}
	}
}
