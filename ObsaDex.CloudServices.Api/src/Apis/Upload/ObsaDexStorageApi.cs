namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using global::RestSharp;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Threading.Tasks;
	using ObsaDex.CloudServices.Api.Models;
	using ObsaDex.CloudServices.Api.OAuth;
	using ObsaDex.CloudServices.Api.RestSharp;
	using ObsaDex.CloudServices.Api.SystemExtensions;
	using ObsaDex.CloudServices.Api.SystemWrapper;

	public class ObsaDexStorageApi : IObsaDexStorageApi
	{
		private const string _storageApiRelativePath = "/v6";
		private const string _multiplexingHeaderName = "tscmultiplexinghint";

		private readonly IOauth2AccessTokenProvider _accessTokenProvider;
		private readonly IRestClient _restClient;

		/// <summary>
		///   Initializes a new instance of the ObsaDexStorageApi class.
		/// </summary>
		/// <param name = "oauth2AccessTokenProvider">
		///   A class that produces OAuth2 tokens for use in authenticating with the
		///   CloudServices API.
		/// </param>
		/// <param name = "storageApiBaseUrl">
		///   A base URL for the CloudServices web API. Do not include
		///   a version or collection in the URL.
		/// </param>
		public ObsaDexStorageApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider, string storageApiBaseUrl)
		{
			// Only the base URI of the given URL is kept, so any path in storageApiBaseUrl is
			// replaced by the "/v6" suffix added below.
			var uri = new Uri(storageApiBaseUrl).GetBaseUri();
			_accessTokenProvider = oauth2AccessTokenProvider;

			// Every request resource in this class is relative to the versioned root, so "files"
			// resolves to the base URI plus "/v6/files".
			_restClient = RestClientFactory.Create(uri + _storageApiRelativePath);
		}

		/// <summary>
		///   Initial step in creating an item. None of the fields in the NewUploadDetails are our required. ParentId
		///   and SupportingFileType are used to create supporting files.
		/// </summary>
		/// <returns>NewItemResponse object that is used to create the item and then upload.</returns>
		public async Task<NewResult> NewUploadAsync(NewUploadDetails newUploadDetails)
		{
			var request = CreateNewUploadRequest(newUploadDetails);
			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);
			return Deserialize<NewResult>(response);
		}

		/// <summary>
		/// Builds the POST for a new upload; throws ArgumentNullException on null details before
		/// any request is built.
		/// </summary>
		private static RestRequest CreateNewUploadRequest(NewUploadDetails newUploadDetails)
		{
			if (newUploadDetails == null)
			{
				throw new ArgumentNullException("newUploadDetails");
			}

			var request = new RestRequest { Resource = "files", Method = Method.POST, RequestFormat = DataFormat.Json };
			// The supporting-file route is used only when both ParentId and SupportingFileType are
			// non-blank; with either one missing, the plain "files" resource is posted.
			if (!string.IsNullOrWhiteSpace(newUploadDetails.ParentId) && !string.IsNullOrWhiteSpace(newUploadDetails.SupportingFileType))
			{
				request.Resource = "files/{fileId}/{type}";
				request.AddUrlSegment("fileId", newUploadDetails.ParentId);
				request.AddUrlSegment("type", newUploadDetails.SupportingFileType);
			}

			// SharedStorageId is sent under the name TargetId; a null FileName or SharedStorageId
			// is passed through as it is.
			request.AddBody(new { FileName = newUploadDetails.FileName, TargetId = newUploadDetails.SharedStorageId });

			// The header name and value both come from the hint object, unlike CopyFileAsync,
			// which uses a fixed header name with a string hint.
			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}
			return request;
		}

		/// <summary>
		///   Create new item from a URL asynchronously. The NewUploadFromUrl consists of a FileUrl and ContentType. 
      ///   FileName is optional when using a url upload method; when it is not sent the file name will be 
		///   grabbed from the url. FileName you send will be used on Mp4 conversion items for DownloadAsFilename
		/// </summary>
		public async Task<NewResult> NewUploadFromUrlAsync(NewUploadFromUrlDetails newUploadDetails)
		{
			// There is no null check on newUploadDetails here, so null details fail on the first
			// property access.
			var request = new RestRequest { Resource = "files", Method = Method.POST, RequestFormat = DataFormat.Json };

			request.AddBody(new { FileUrl = newUploadDetails.FileUrl, ShouldGenerateAssessment = newUploadDetails.ShouldGenerateAssessment, ContentType = newUploadDetails.ContentType, FileName = newUploadDetails.FileName });
			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}
			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);
			return Deserialize<NewResult>(response);
		}

		public async Task<NewResult> NewUploadFromDestinationAndPublishIdAsync(NewUploadFromDestinationAndPublishDetails newUploadDetails)
		{
			var request = GetNewUploadFromDestinationAndPublishRequest(newUploadDetails);
			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);
			return Deserialize<NewResult>(response);
		}

		private static RestRequest GetNewUploadFromDestinationAndPublishRequest(
			NewUploadFromDestinationAndPublishDetails newUploadDetails)
		{
			var request = new RestRequest { Resource = "files", Method = Method.POST };

			// The snake_case property names are sent as written in the JSON body.
			request.AddJsonBody(new
			{
				Destination_id = newUploadDetails.DestinationId,
				Publish_id = newUploadDetails.PublishId,
				ShouldGenerateAssessment = newUploadDetails.ShouldGenerateAssessment,
				ContentType = newUploadDetails.ContentType
			});

			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}

			return request;
		}

		/// <summary>
		///   Changes the ObsaDex ID of the specified file and all of its supporting files. Admin scope only.
		/// </summary>
		/// <param name = "fileId">The ID of the file to change.</param>
		/// <param name = "newObsaDexId">The new ObsaDexId.</param>
		/// <returns>The updated file metadata.</returns>
		public async Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}
			if (string.IsNullOrWhiteSpace(newObsaDexId))
			{
				throw new ArgumentException("NewObsaDexId cannot be null or whitespace.", "newObsaDexId");
			}

			var request = new RestRequest
			{
				Resource = "files/{FileId}",
				Method = Method.PUT,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("FileId", fileId);
			// The anonymous type serializes as fileId and newObsaDexId, repeating the id that
			// also appears in the URL.
			request.AddBody(new
			{
				fileId,
				newObsaDexId
			});

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);

			return Deserialize<FileMetadata>(response);
		}

		/// <summary>
		///   Process a file item by id asynchronously
		/// </summary>
		public async Task ProcessFileAsync(string id, string type, IDictionary<string, string> values)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest { Resource = "files/{FileId}/process", Method = Method.POST, RequestFormat = DataFormat.Json };
			request.AddUrlSegment("FileId", id);
			request.AddBody(new { Type = type, Values = values });

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			// Only 202 Accepted counts as success, so processing is started but not waited on.
			HandleErrorResponses(response, HttpStatusCode.Accepted);
		}

		/// <summary>
		///   Upload a file chunk asynchronously. Please note that this should only be used for certain scenarios (i.e. uploading
		///   local files).
		/// </summary>
		public async Task UploadFileChunkAsync(string id, long chunkIndex, IReadOnlyStreamWrap stream, int sizeInBytes)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest
			{
				Resource = "files/{FileId}",
				Method = Method.PUT,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("FileId", id);
			request.AddParameter("chunkIndex", chunkIndex.ToString(), ParameterType.GetOrPost);
			// The chunk is read lazily when RestSharp writes the request body, so the stream must
			// stay open and positioned until the request is sent.
			request.AddFile("chunkData", s =>
			{
				var data = new byte[sizeInBytes];

				FillFromStream(stream, data);
				s.Write(data, 0, sizeInBytes);
			}, "chunkData", sizeInBytes);

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.NoContent);
		}

		public async Task UploadFileChunkMultipleAsync(string id, IDictionary<ChunkMetadata, IReadOnlyStreamWrap> chunks)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest
			{
				Resource = "files/{FileId}",
				Method = Method.PUT,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("FileId", id);

			// Each chunk becomes a separate form file named "chunkData.{Index}", for example
			// "chunkData.3" for index 3; duplicate indexes would produce duplicate part names.
			foreach (var chunk in chunks)
			{
				var name = string.Format("chunkData.{0}", chunk.Key.Index);
				var sizeInBytes = chunk.Key.SizeInBytes;
				var data = new byte[sizeInBytes];

				// The value streams are read eagerly into memory here, as with the single-chunk upload.
				FillFromStream(chunk.Value, data);
				request.AddFile(name, data, name);
			}

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.NoContent);
		}

		/// <summary>
		/// Read may return fewer bytes than asked, so this reads until the buffer is full or the
		/// stream ends.
		/// </summary>
		private static void FillFromStream(IReadOnlyStreamWrap stream, byte[] data)
		{
			int totalRead = 0, read;
			while (totalRead < data.Length && (read = stream.Read(data, totalRead, data.Length - totalRead)) > 0)
				totalRead += read;
		}

		/// <summary>
		///   Get the file metadata asynchronously for the file with the specified ID.
		/// </summary>
		public async Task<FileMetadata> GetFileMetadataAsync(string fileId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}

			var request = new RestRequest
			              {
				              Resource = "files/{FileId}",
				              Method = Method.GET,
				              RequestFormat = DataFormat.Json
			              };

			request.AddUrlSegment("FileId", fileId);

			// The typed overload lets RestSharp deserialize the body; Data can be null if the body
			// does not match FileMetadata.
			var response = await _restClient.AuthenticateAndExecuteTaskAsync<FileMetadata>(
				request,
				_accessTokenProvider).ConfigureAwait(false);

			HandleErrorResponses(response, HttpStatusCode.OK);
			return response.Data;
		}

		/// <summary>
		///   Complete an upload asynchronously.
		/// </summary>
		public async Task CompleteAsync(string id, List<ChunkMetadata> expectedChunks, ConflictHandlingMode conflictHandlingMode)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest { Resource = "files/{FileId}/complete", Method = Method.POST, RequestFormat = DataFormat.Json };
			request.AddUrlSegment("FileId", id);

			// expectedChunks must not be null; only Index and SizeInBytes are sent for each chunk.
			var convertedChunks = expectedChunks.Select(c => new
															  {
																  Index = c.Index,
																  SizeInBytes = c.SizeInBytes
															  }).ToList();

			request.AddBody(new
			{
				ExpectedChunks = convertedChunks,
				ConflictHandlingMode = conflictHandlingMode,
			});

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			// Conflict is accepted here only so that its body can be read as the list of missing
			// chunks below.
			HandleErrorResponses(response, HttpStatusCode.Conflict, HttpStatusCode.Created);

			if (response.StatusCode == HttpStatusCode.Conflict)
			{
				// A 409 response means the service has not received every listed chunk, so the
				// caller should resend MissingChunks and then complete again.
				throw new MissingChunksException(Deserialize<MissingChunksResponse>(response).MissingChunks);
			}
		}

		/// <summary>
		///   Copies a file selectively copying its source and derivatives, cutting the upload time time to copying locally. Returns the STS metadata information of the copied file. 
		///   Additionally, it will generate an RUE file for the copied file.  Can be used to duplicate, replace, or start a new multiplex on a file
		///   via multiplex hinting
		/// </summary>
		/// <param name = "copyFileDetails">The information required to copy a file.</param>
		/// <returns>The CloudServices.Api.Upload.NewItemResponse object containing the new file id, url and secret</returns>
		/// <remarks>
		///   Use whenever possible as it will reduce the number of uploaded bytes and can copy between formats (e.g. CamRec
		///   to MP4, or SCREC to CamRec.) Unlike other operations, files returned by this endpoint will require authentication. If the file being copied is private (requires authenication), the new file
		///   will also be private and will require authentication. Also a cmi5.xml is now generated for CamRec to MP4 direct conversions.
		/// </remarks>
		public async Task<NewResult> CopyFileAsync(CopyFileDetails copyFileDetails)
		{
			// A null copyFileDetails throws NullReferenceException here rather than an
			// ArgumentException.
			if (string.IsNullOrWhiteSpace(copyFileDetails.ExistingFileId))
			{
				throw new ArgumentException("ExistingFileId cannot be null or whitespace.");
			}

			var request = new RestRequest { Resource = "files", Method = Method.POST, RequestFormat = DataFormat.Json };
			request.AddBody(new
			{
				Id = copyFileDetails.ExistingFileId,
				ShouldGenerateAssessment = copyFileDetails.ShouldGenerateAssessment,
      });

			if (!string.IsNullOrWhiteSpace(copyFileDetails.MultiplexingHint))
			{
				request.AddHeader(_multiplexingHeaderName, copyFileDetails.MultiplexingHint);
			}

			var response = await _restClient.AuthenticateAndExecuteTaskAsync<NewResult>(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);

			return response.Data;
		}

		/// <summary>
		///   Deletes a file with the specified id asynchronously.
		/// </summary>
		public async Task DeleteFileAsync(string fileId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}

			var request = new RestRequest { Resource = "files/{FileId}", Method = Method.DELETE, RequestFormat = DataFormat.Json };
			request.AddUrlSegment("FileId", fileId);

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.Accepted);
		}

		/// <summary>
		/// Maps any status not listed in expected to a typed exception.
		/// </summary>
		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			if (expected.Contains(response.StatusCode))
			{
				return;
			}

			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new Apis.Errors.UnauthorizedException(response.ToErrorString());
				case WebDAVStatusCodes.UnprocessableEntity:
					throw new RequestFormatException(response.ToErrorString());
				case HttpStatusCode.NotFound:
					throw new InvalidCloudFileException(response.ToErrorString());
				case HttpStatusCode.Forbidden:
					throw new Exceptions.ForbiddenException(response.ToErrorString());
				default:
					throw new StorageApiException(response.ToErrorString());
			}
		}

		private static T Deserialize<T>(IRestResponse response) where T : new()
		{
			// Content() is an extension from this library's RestSharp helpers; a JSON parse
			// failure is wrapped with the raw body included for diagnosis.
			using (var stringReader = new StringReader(response.Content()))
			{
				try
				{
					return new Newtonsoft.Json.JsonSerializer().Deserialize<T>(new Newtonsoft.Json.JsonTextReader(stringReader));
				}
				catch (Newtonsoft.Json.JsonException innerEx)
				{
					throw new StorageApiException(
						string.Format("Could not parse json response. Response received: {0}", response.Content()), innerEx);
				}
			}
		}
	}
}
