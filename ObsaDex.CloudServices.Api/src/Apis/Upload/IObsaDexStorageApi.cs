/*
 * Declares the storage calls. A file is started from an upload, a URL or a destination's publish,
 * and each of these returns a NewResult. Its chunks are then sent one at a time or several per
 * call, keyed by their ChunkMetadata. CompleteAsync then closes the file against the list of
 * expected chunks and a ConflictHandlingMode.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using ObsaDex.CloudServices.Api.Models;
	using ObsaDex.CloudServices.Api.SystemWrapper;

	/// <summary>
	/// The storage service's calls: new files, their chunks, completion, metadata, copies and deletes.
	/// </summary>
	public interface IObsaDexStorageApi
	{
		Task<NewResult> NewUploadAsync(NewUploadDetails newUploadDetails);

		Task<NewResult> NewUploadFromUrlAsync(NewUploadFromUrlDetails newUploadDetails);

		Task<NewResult> NewUploadFromDestinationAndPublishIdAsync(NewUploadFromDestinationAndPublishDetails newUploadDetails);

		Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId);

		Task ProcessFileAsync(string id, string type, IDictionary<string, string> values);

		Task UploadFileChunkAsync(string id, long chunkIndex, IReadOnlyStreamWrap stream, int sizeInBytes);

		Task UploadFileChunkMultipleAsync(string id, IDictionary<ChunkMetadata, IReadOnlyStreamWrap> chunks);

		Task<FileMetadata> GetFileMetadataAsync(string fileId);

		Task CompleteAsync(string id, List<ChunkMetadata> expectedChunks, ConflictHandlingMode conflictHandlingMode);

		Task<NewResult> CopyFileAsync(CopyFileDetails copyFileDetails);

		Task DeleteFileAsync(string fileId);
	}
}
