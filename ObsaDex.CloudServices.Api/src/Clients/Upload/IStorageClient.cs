/*
 * Declares the upload client, which runs an upload either in one UploadAndCompleteAsync call or in
 * steps. The single call takes a path read through an IFile or a stream. In the steps,
 * NewUploadAsync starts the file, UploadFileChunksAsync sends the stream under its storageFileId
 * and returns the chunk list, and CompleteAsync takes that list as expectedChunks. The settable
 * properties tune how chunks are sent, and progress and completion are reported through the two
 * events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	/// <summary>
	/// Uploads files to storage in chunks and manages the stored files.
	/// </summary>
	public interface IStorageClient
	{
		int ChunkSize { get; set; }
		uint ChunksPerRequest { get; set; }
		int MaxQueuedChunks { get; set; }
		int MaxConcurrentRequestsPerUpload { get; set; }
		IMultiplexingHint MultiplexingHint { get; set; }
		bool ShouldGenerateAssessment { get; set; }
		string SharedStorageId { get; set; }
		/// <summary>
		/// StorageApi is settable, so the client's server calls can be replaced with any other
		/// IObsaDexStorageApi.
		/// </summary>
		IObsaDexStorageApi StorageApi { get; set; }

		event EventHandler<UploadProgressEventArgs> UploadProgressChanged;
		event EventHandler<UploadCompletedEventArgs> UploadCompleted;

		Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId);
		/// <summary>
		/// Each UploadAndCompleteAsync has a SupportingFileAsync counterpart that also takes a
		/// parent file id and a supporting file type. Each also comes with and without a
		/// CancellationToken.
		/// </summary>
		Task<ObsaDexFile> UploadAndCompleteAsync(string filePath, IFile file);
		Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(string filePath, string parentFileId, string supportingFileType, IFile file);
		Task<ObsaDexFile> UploadAndCompleteAsync(string filePath, CancellationToken token, IFile file);
		Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(string filePath, string parentFileId, string supportingFileType, CancellationToken token, IFile file);
		Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName);
		Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(Stream stream, string fileName, string parentFileId, string supportingFileType);
		Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName, CancellationToken token);
		Task<ObsaDexFile> UploadAndCompleteSupportingFileAsync(Stream stream, string fileName, string parentFileId, string supportingFileType, CancellationToken token);
		Task<NewResult> NewUploadAsync(string fileName);
		Task<NewResult> NewUploadAsync(NewUploadDetails uploadDetails);
		Task<List<ChunkMetadata>> UploadFileChunksAsync(Stream stream, string fileName, CancellationToken token, string storageFileId);
		Task<ObsaDexFile> CompleteAsync(string fileName, string storageFileId, List<ChunkMetadata> expectedChunks);
		/// <summary>
		/// This form takes an existing storageFileId instead of starting a new file, so it follows
		/// a separate NewUploadAsync call.
		/// </summary>
		Task<ObsaDexFile> UploadAndCompleteAsync(Stream stream, string fileName, CancellationToken token, string storageFileId);
		Task<Uri> GetContentUriAsync(string fileId);
		Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl);
		Task<ObsaDexFile> CreateFileFromUrlAysnc(string fileUrl, string contentType);
		Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl, string fileName, string contentType);
		Task<ObsaDexFile> CreateFileFromDestinationAndPublishIdAsync(string destinationId, string publishId);
		Task<bool> IsFileCompleteAsync(string fileId);
		Task<ObsaDexFile> CopyFileAsync(string existingFileId);
		Task DeleteFileAsync(string fileId);
	}
}
