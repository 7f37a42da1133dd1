/*
 * Splits a total byte count into fixed-size chunks and lists each chunk's index and size; every
 * chunk is full except possibly the last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class ExpectedChunkCalculator
	{
		private readonly int _chunkSize;

		public ExpectedChunkCalculator(int chunkSize)
		{
			_chunkSize = chunkSize;
		}

		public List<ChunkMetadata> Calculate(long totalBytes)
		{
			// For 2500 bytes and a chunk size of 1000 this gives three chunks of 1000, 1000 and
			// 500 bytes; zero bytes gives an empty list.
			var totalChunks = (int)Math.Ceiling(totalBytes / (double)_chunkSize);
			long bytesLeft = totalBytes;
			var expectedChunks = Enumerable.Range(0, totalChunks).Select(chunkIndex =>
			{
				var chunk = new ChunkMetadata
				{
					Index = chunkIndex,
					SizeInBytes = (int)Math.Min(bytesLeft, _chunkSize)
				};
				bytesLeft -= _chunkSize;
				return chunk;
			});

			// The lambda changes bytesLeft as it runs, so the sequence must be enumerated exactly
			// once and in order; ToList does that here.
			return expectedChunks.ToList();
		}
	}
}
