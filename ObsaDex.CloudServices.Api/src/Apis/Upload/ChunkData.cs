/*
 * Holds one chunk of an upload in memory, with its file id and position index; each GetChunkStream
 * call returns a new stream over the same bytes.
 */
using System.IO;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	internal class ChunkData
	{
		public ChunkData(string fileId, long index, byte[] chunkBytes)
		{
			FileId = fileId;
			Index = index;
			_chunkBytes = chunkBytes;
		}

		public string FileId { get; }
		public int Size => _chunkBytes.Length;
		public long Index { get; }
		public Stream GetChunkStream() => new MemoryStream(_chunkBytes);

		private readonly byte[] _chunkBytes;
	}
}
