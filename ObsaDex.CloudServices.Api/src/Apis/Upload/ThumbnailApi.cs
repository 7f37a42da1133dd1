/*
 * Asks the thumbnail service to generate images for a stored file and builds the URLs where those
 * images will appear. Each URL comes from the file's content URL, fetched through a
 * FileMetadataApi that shares this class's token provider: the last path segment is dropped, then
 * the optional folder and the file name are appended. CreateThumbnailsAsync computes all the URLs
 * first and then posts the request, accepting only 202 Accepted. The returned Thumbnail objects
 * may therefore point at images not yet written, which Thumbnail.IsReadyAsync checks with a HEAD
 * request.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using global::RestSharp;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Threading.Tasks;
	using ObsaDex.CloudServices.Api.Apis.Errors;
	using ObsaDex.CloudServices.Api.Apis.Exceptions;
	using ObsaDex.CloudServices.Api.Models;
	using ObsaDex.CloudServices.Api.OAuth;
	using ObsaDex.CloudServices.Api.RestSharp;

	public class ThumbnailApi : IThumbnailApi
	{
		/// <summary>
		/// The relative resource that the thumbnail POST is sent to, resolved against
		/// thumbnailApiBaseUrl.
		/// </summary>
		private const string _thumbnailApiUrl = "api/v2";

		private readonly IOauth2AccessTokenProvider _oauth2AccessTokenProvider;
		private readonly IRestClient _restClient;
		/// <summary>
		/// A separate client built on metadataApiBaseUrl; it is used only to look up a file's
		/// content URL.
		/// </summary>
		private readonly FileMetadataApi _fileMetadataApi;

		public ThumbnailApi(Uri thumbnailApiBaseUrl, Uri metadataApiBaseUrl,
			IOauth2AccessTokenProvider oauth2AccessTokenProvider)
		{
			_oauth2AccessTokenProvider = oauth2AccessTokenProvider;

			//Initialize rest client used to make requests to the service
			_restClient = RestClientFactory.Create(thumbnailApiBaseUrl);

			//Initialize file metadata api service used to get file content url
			_fileMetadataApi = new FileMetadataApi(_oauth2AccessTokenProvider, metadataApiBaseUrl);
		}

		public async Task<IThumbnail> CreateThumbnailAsync(string fileId, ThumbnailRequestInfo thumbnailRequestInfo)
		{
			var thumbnails = await CreateThumbnailsAsync(fileId, new List<ThumbnailRequestInfo> { thumbnailRequestInfo }).ConfigureAwait(false);
			// Single throws unless exactly one thumbnail comes back for the single request info.
			return thumbnails.Single();
		}

		public Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(string fileId,
			IEnumerable<ThumbnailRequestInfo> thumbnailRequests)
		{
			// Materializes the sequence so it is enumerated only once before it is copied into the
			// request.
			var thumbRequests = thumbnailRequests as IList<ThumbnailRequestInfo> ?? thumbnailRequests.ToList();
			return CreateThumbnailsAsync(new ThumbnailRequest(fileId, thumbRequests.ToList()));
		}

		public async Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(ThumbnailRequest thumbnailRequest)
		{
			var request = new RestRequest(_thumbnailApiUrl, Method.POST);
			request.AddHeader("Accept", "application/json");
			request.AddJsonBody(thumbnailRequest);

			var thumbnails = new List<IThumbnail>();
			// Each iteration fetches the file's metadata again, so n thumbnails cost n metadata
			// calls. If any lookup throws, the POST below is never sent.
			foreach (var info in thumbnailRequest.Thumbnails)
			{
				var url = await GetThumbnailUrlAsync(thumbnailRequest.FileId, info.Folder, info.FileName).ConfigureAwait(false);
				thumbnails.Add(new Thumbnail(url.AbsoluteUri)
				{
					FileId = thumbnailRequest.FileId,
					Folder = info.Folder,
					FileName = info.FileName
				});
			}

			//Accepted: Request has been received but not completed.
			HandleErrorResponses(await _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false), thumbnailRequest.FileId);
			// Reached only after the POST passes HandleErrorResponses; the images may still be in
			// progress.
			return thumbnails;
		}

		public async Task<IThumbnail> GetThumbnailAsync(string fileId, string folder, string fileName)
		{
			var url = await GetThumbnailUrlAsync(fileId, folder, fileName).ConfigureAwait(false);
			return new Thumbnail(url.AbsoluteUri)
			{
				FileId = fileId,
				Folder = folder,
				FileName = fileName
			};
		}

		private async Task<Uri> GetThumbnailUrlAsync(string fileId, string folder, string fileName)
		{
			var baseUrl = await GetRootBlobContainerUrlAsync(fileId).ConfigureAwait(false);

			if (!string.IsNullOrWhiteSpace(folder))
			{
				return new Uri(new Uri(baseUrl), folder + "/" + fileName);
			}

			return new Uri(new Uri(baseUrl), fileName);
		}

		/// <summary>
		/// Only 202 Accepted passes; every other status throws, including 200. The default case
		/// reports only the file id and not the response body.
		/// </summary>
		private static void HandleErrorResponses(IRestResponse response, string fileId)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
				case WebDAVStatusCodes.UnprocessableEntity:
					throw new RequestFormatException(response.ToErrorString());
				case HttpStatusCode.NotFound:
					throw new IdNotFoundException(response.ToErrorString());
				case HttpStatusCode.Forbidden:
					throw new ForbiddenException(response.ToErrorString());
				case HttpStatusCode.Accepted:
					break;
				default:
					throw new ThumbnailApiException("Failure occured while creating thumbnail for file id : " + fileId);
			}
		}

		/// <summary>
		///   Calls FileMetadata. This uses the first part of a FileMetadata.ContentUrl
		/// </summary>
		private async Task<string> GetRootBlobContainerUrlAsync(string fileId)
		{
			var fileMetaData = await _fileMetadataApi.GetAsync(fileId).ConfigureAwait(false);
			Uri baseUrl = fileMetaData.ContentUrl;

			return baseUrl.AbsoluteUri.Remove(baseUrl.AbsoluteUri.Length - baseUrl.Segments.Last().Length);
		}
	}
}
