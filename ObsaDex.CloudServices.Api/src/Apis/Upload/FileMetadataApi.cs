/*
 * Wraps the file metadata REST service: it reads metadata for one file or a batch, writes
 * name/value entries, and updates metadata from an XMP file. Each call builds a JSON request and
 * sends it through the shared client with the OAuth token provider. The response then goes to
 * HandleErrorResponses, which turns failure statuses into exceptions before any body is read. Only
 * the single and batch gets deserialize a result.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class FileMetadataApi : IFileMetadataApi
	{
		private readonly IOauth2AccessTokenProvider _oauth2AccessTokenProvider;
		private readonly IRestClient _restClient;

		public FileMetadataApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider, Uri metadataApiBaseUrl)
		{
			_oauth2AccessTokenProvider = oauth2AccessTokenProvider;
			// The base URL is resolved against "api/v5" by standard Uri rules, so a base path
			// without a trailing slash has its last segment replaced.
			_restClient = RestClientFactory.Create(new Uri(metadataApiBaseUrl, "api/v5").AbsoluteUri);
		}

		public async Task<MetadataResponse> GetAsync(string id)
		{
			// The id is used directly as the resource path under the base URL.
			var request = new RestRequest(id, Method.GET)
			{
				RequestFormat = DataFormat.Json
			};
			request.AddHeader("Accept", "application/json");

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);
			return JsonConvert.DeserializeObject<MetadataResponse>(response.Content());
		}

		public async Task<List<MetadataResponse>> GetAsync(IEnumerable<string> ids)
		{
			var request = new RestRequest("batchQuery", Method.POST)
			{
				RequestFormat = DataFormat.Json
			};
			request.AddHeader("Accept", "application/json");

			// Ids go out as one comma-joined value; an empty sequence sends an empty string.
			request.AddParameter("ids", string.Join(",", ids), ParameterType.GetOrPost);
			
			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false);
			
			HandleErrorResponses(response, HttpStatusCode.OK);

			// Items whose batch status is not Ok are dropped silently, so the result may be
			// shorter than the ids given and its order follows the response. Read with Json.NET,
			// as the single get is: RestSharp cannot build a Thumbnail, which has no parameterless
			// constructor.
			return JsonConvert.DeserializeObject<List<MultipleMetadataResponse>>(response.Content()).Where(r => r.StatusCode == BatchItemResultStatusEnum.Ok).Select(r => r.Result).ToList();
		}

		public Task SetAsync(string id, MetadataEntry metadata)
		{
			// Wraps the single entry in a list, so both overloads send the same body shape, a JSON
			// array.
			return SetAsync(id, new List<MetadataEntry> { metadata });
		}

		public async Task SetAsync(string id, IEnumerable<MetadataEntry> metadata)
		{
			// Throws before any request is built when no token provider was given.
			if (_oauth2AccessTokenProvider == null)
			{
				throw new InvalidOperationException("Set calls to Metadata API requires an AccessTokenProvider.");
			}

			var request = new RestRequest("{id}/metadata", Method.PUT)
			{
				RequestFormat = DataFormat.Json
			};
			request.AddHeader("Accept", "application/json");
			request.AddUrlSegment("id", id);
			request.AddBody(metadata);

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false);
			HandleErrorResponses(response, HttpStatusCode.OK);
		}
		
		public async Task UpdateFromXmpAsync(string id, string xmpId)
		{
			var request = new RestRequest("{id}/xmp", Method.PUT)
			{
				RequestFormat = DataFormat.Json
			};
			request.AddHeader("Accept", "application/json");
			request.AddUrlSegment("id", id);
			// The XMP file's id is sent as a JSON object with one Id property.
			request.AddBody(new { Id = xmpId });

			var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false);
			// This endpoint succeeds with 204 No Content rather than 200, so a 200 here raises
			// FileMetadataApiException.
			HandleErrorResponses(response, HttpStatusCode.NoContent);
		}

		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			// Unauthorized, 422, 404 and 403 always throw their own exception types, even when
			// listed in expected; any other status throws FileMetadataApiException unless it is in
			// expected.
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized: throw new UnauthorizedException(response.ToErrorString());
				case WebDAVStatusCodes.UnprocessableEntity: throw new RequestFormatException(response.ToErrorString());
				case HttpStatusCode.NotFound: throw new IdNotFoundException(response.ToErrorString());
				case HttpStatusCode.Forbidden: throw new ForbiddenException(response.ToErrorString());
				default:
					if (!expected.Contains(response.StatusCode))
					{
						throw new FileMetadataApiException(response.ToErrorString());
					}
					break;
			}
		}
	}
}
