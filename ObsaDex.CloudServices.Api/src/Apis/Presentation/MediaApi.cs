/*
 * Wraps the v3 media endpoints for creating, reading, completing and deleting a media item
 * identified by its hash. Each method sends an authenticated JSON request and accepts exactly one
 * status: 201 for create, 200 for get, 202 for complete and 204 for delete. Any other status, even
 * another success code, throws MediaApiException with the status and body. CreateAsync returns the
 * new item, and the other three methods take its hash; completion is a PUT to the same media path.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class MediaApi : BaseApi, IMediaApi
	{
		public MediaApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config) : base(tokenProvider,
			config,
			"api/v3")
		{
		}

		/// <summary>
		/// The request object is serialized as the JSON body exactly as passed; no field is checked
		/// before sending.
		/// </summary>
		public async Task<BaseMediaDto> CreateAsync(CreateMediaRequest createMediaRequest)
		{
			var request = new RestRequest("media", Method.POST);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;
			request.AddBody(createMediaRequest);

			var createMediaResponse = await RestClient.AuthenticateAndExecuteTaskAsync<BaseMediaDto>(request, _accessTokenProvider).ConfigureAwait(false);

			if (createMediaResponse.StatusCode != HttpStatusCode.Created)
			{
				throw new MediaApiException($"Failed to create media, response status: {createMediaResponse.StatusCode} content: {createMediaResponse.Content()}");
			}

			return createMediaResponse.Data;
		}

		public async Task<BaseMediaDto> GetAsync(string hash)
		{
			// The hash is placed into the path by string interpolation rather than as a URL
			// segment, so it is sent as given.
			var request = new RestRequest($"media/{hash}", Method.GET);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;

			var mediaResponse = await RestClient.AuthenticateAndExecuteTaskAsync<BaseMediaDto>(request, _accessTokenProvider).ConfigureAwait(false);

			if (mediaResponse.StatusCode != HttpStatusCode.OK)
			{
				throw new MediaApiException($"Failed to get media, response status: {mediaResponse.StatusCode} content: {mediaResponse.Content()}");
			}

			return mediaResponse.Data;
		}

		public async Task CompleteAsync(string hash, CompleteMediaRequest completeMediaRequest)
		{
			var request = new RestRequest($"media/{hash}", Method.PUT);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;
			request.AddBody(completeMediaRequest);

			var completeMediaResponse = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);

			// Completion is accepted only with 202 Accepted; a 200 or 204 here still throws.
			if (completeMediaResponse.StatusCode != HttpStatusCode.Accepted)
			{
				throw new MediaApiException($"Failed to complete media, response status: {completeMediaResponse.StatusCode} content: {completeMediaResponse.Content()}");
			}
		}

		public async Task DeleteAsync(string hash)
		{
			var request = new RestRequest($"media/{hash}", Method.DELETE);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;

			var deleteMediaResponse = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);

			// Deletion counts as done only on 204 No Content.
			if (deleteMediaResponse.StatusCode != HttpStatusCode.NoContent)
			{
				throw new MediaApiException($"Failed to delete media, response status: {deleteMediaResponse.StatusCode} content: {deleteMediaResponse.Content()}");
			}
		}
	}
}
