/*
 * Wraps the user endpoints under api/v1/user: provisioning a user, reading the profile, and
 * listing a user's owned videos and groups. Every request goes through the authenticated RestSharp
 * extension with the injected token provider. Every response then passes HandleErrorResponse,
 * which accepts only 200 and 201. When the caller asks for "me" or gives no id, the listing
 * methods read the access token and put its id into the path. Paging and filter values become
 * query parameters only when set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class UserApi : BaseApi, IUserApi
	{
		public UserApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
			: base(accessTokenProvider, config, "api/v1/user")
		{
		}

		public async Task<bool> EnsureUserIsProvisionedByObsaDexIdAsync(string obsaDexId)
		{
			// No resource is given, so the POST goes to the base path itself. The other
			// provisioning method uses the same endpoint with a differently filled body.
			var request = new RestRequest
			{
				Method = Method.POST
			};
			request.AddJsonBody(new ProvisionUserRequest()
			{
				ObsaDexId = obsaDexId
			});

			// The response is deserialized but its Data is dropped. The method returns true
			// whenever the status check does not throw, so it never returns false.
			var response = await RestClient.AuthenticateAndExecuteTaskAsync<ProvisionUserResponse>(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponse(response);
			return true;
		}

		/// <summary>
		/// displayName defaults to null and is placed into the request body unchanged.
		/// </summary>
		public async Task<ProvisionUserResponse> EnsureUserIsProvisionedAsync(string emailAddress, string displayName = null)
		{
			var request = new RestRequest
			{
				Method = Method.POST
			};
			request.AddJsonBody(new ProvisionUserRequest()
			{
				EmailAddress = emailAddress,
				DisplayName = displayName
			});

			var response = await RestClient.AuthenticateAndExecuteTaskAsync<ProvisionUserResponse>(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponse(response);
			return response.Data;
		}

		public async Task<PresentProfile> GetProfileAsync()
		{
			var request = new RestRequest("Profile");

			var profileResponse = await RestClient.AuthenticateAndExecuteTaskAsync<PresentProfile>(request, _accessTokenProvider)
				.ConfigureAwait(false);
			HandleErrorResponse(profileResponse);
			return profileResponse.Data;
		}

		public async Task<List<MediaDetails>> GetOwnedVideosAsync(GetOwnedVideosRequest getOwnedVideosRequest)
		{
			if (getOwnedVideosRequest == null)
			{
				throw new ArgumentNullException(nameof(getOwnedVideosRequest), $"{nameof(getOwnedVideosRequest)} cannot be null");
			}

			string userTid = getOwnedVideosRequest.ObsaDexId;

			// A value of "me", or a null, empty or whitespace id, means the current user. The
			// token is fetched and its ObsadexId fills the path, so the literal "me" is never
			// sent.
			if (getOwnedVideosRequest.ObsaDexId == "me" || string.IsNullOrWhiteSpace(getOwnedVideosRequest.ObsaDexId))
			{
				var token = await _accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
				userTid = token.ObsadexId;
			}

			var request = new RestRequest("{id}/ownedvideos");
			request.AddUrlSegment("id", userTid);

			// Same filters as the group media listing. A Take of 25 gives take=25 in the invariant
			// culture, and a blank From is skipped. IsDownloadable true, false or null gives
			// matchTags=downloadable, matchTags=notdownloadable or no parameter.
			if (getOwnedVideosRequest.Take != null)
			{
				request.AddQueryParameter("take", getOwnedVideosRequest.Take.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrWhiteSpace(getOwnedVideosRequest.From))
			{
				request.AddQueryParameter("from", getOwnedVideosRequest.From);
			}

			if (getOwnedVideosRequest.IsDownloadable != null)
			{
				var dl = getOwnedVideosRequest.IsDownloadable.Value ? "downloadable" : "notdownloadable";
				request.AddQueryParameter("matchTags", dl);
			}

			var ownedVideosResponse = await RestClient.AuthenticateAndExecuteTaskAsync<List<MediaDetails>>(request, _accessTokenProvider)
				.ConfigureAwait(false);
			HandleErrorResponse(ownedVideosResponse);
			return ownedVideosResponse.Data;
		}

		public async Task<List<GroupResponse>> GetGroupsAsync(GetUserGroupsRequest getUserGroupsRequest)
		{
			if (getUserGroupsRequest == null)
			{
				throw new ArgumentNullException(nameof(getUserGroupsRequest), $"{nameof(getUserGroupsRequest)} cannot be null");
			}

			string userTid = getUserGroupsRequest.ObsaDexId;

			if (getUserGroupsRequest.ObsaDexId == "me" || string.IsNullOrWhiteSpace(getUserGroupsRequest.ObsaDexId))
			{
				var token = await _accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
				userTid = token.ObsadexId;
			}

			// Uses the same id rule as owned videos; only take and from are added here, with no
			// download tag.
			var request = new RestRequest("{id}/groups");
			request.AddUrlSegment("id", userTid);

			if (getUserGroupsRequest.Take != null)
			{
				request.AddQueryParameter("take", getUserGroupsRequest.Take.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrWhiteSpace(getUserGroupsRequest.From))
			{
				request.AddQueryParameter("from", getUserGroupsRequest.From);
			}

			var groupsResponse = await RestClient.AuthenticateAndExecuteTaskAsync<List<GroupResponse>>(request, _accessTokenProvider)
				.ConfigureAwait(false);
			HandleErrorResponse(groupsResponse);
			return groupsResponse.Data;
		}

		/// <summary>
		/// 401 throws UnauthorizedUserException, 400 and 404 throw EntityNotFoundException, and 200
		/// and 201 return. Anything else, 403 included, throws PresentApiException with the status
		/// and body.
		/// </summary>
		private static void HandleErrorResponse(IRestResponse response)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedUserException("user is not authorized");
				case global::System.Net.HttpStatusCode.BadRequest:
				case global::System.Net.HttpStatusCode.NotFound:
					throw new EntityNotFoundException("user was not found");
				case global::System.Net.HttpStatusCode.OK:
				case HttpStatusCode.Created:
					return;
			}
			throw new PresentApiException($"request failed with status code: {response.StatusCode} content: {response.Content()}");
		}
	}
}
