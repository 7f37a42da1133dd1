/*
 * Wraps the group endpoints of the v1 REST API. Each public method builds a RestRequest for a
 * group path and fills in the group id. It sends the request through the authenticated RestSharp
 * extension with the injected access-token provider, then passes the response to
 * HandleErrorResponse before returning any data. All methods share that one status mapping, so a
 * 409 becomes UserAlreadyInGroupException whichever call received it. The methods keep no state of
 * their own beyond BaseApi, so they can be called in any order.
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
	public class GroupApi : BaseApi, IGroupApi
	{
		public GroupApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config) : base(accessTokenProvider,
			config,
			"api/v1")
		{
		}

		public async Task<List<GroupMember>> GetGroupMembersAsync(string groupId)
		{
			var request = new RestRequest("/group/{groupId}/members");
			request.AddUrlSegment("groupId", groupId);

			var groupMembersResponse = await RestClient
				.AuthenticateAndExecuteTaskAsync<List<GroupMember>>(request, _accessTokenProvider)
				.ConfigureAwait(false);
			HandleErrorResponse(groupMembersResponse);

			return groupMembersResponse.Data;
		}

		public async Task<List<MediaDetails>> GetMediaAsync(GetGroupMediaRequest getGroupMediaRequest)
		{
			// The null check comes first because Id, Take, From and IsDownloadable are all read
			// from the request below.
			if (getGroupMediaRequest == null)
			{
				throw new ArgumentNullException(nameof(getGroupMediaRequest), $"{nameof(getGroupMediaRequest)} cannot be null");
			}

			var request = new RestRequest("/group/{groupId}/media");
			request.AddUrlSegment("groupId", getGroupMediaRequest.Id);

			// Each filter is added only when set. A Take of 25 becomes take=25, formatted with the
			// invariant culture so no locale-specific digits or separators appear. A null, empty
			// or whitespace From adds nothing.
			if (getGroupMediaRequest.Take != null)
			{
				request.AddQueryParameter("take", getGroupMediaRequest.Take.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrWhiteSpace(getGroupMediaRequest.From))
			{
				request.AddQueryParameter("from", getGroupMediaRequest.From);
			}

			// The nullable flag picks the tag: true sends matchTags=downloadable, false sends
			// matchTags=notdownloadable, and null sends no matchTags parameter at all.
			if (getGroupMediaRequest.IsDownloadable != null)
			{
				var dl = getGroupMediaRequest.IsDownloadable.Value ? "downloadable" : "notdownloadable";
				request.AddQueryParameter("matchTags", dl);
			}

			var groupMediaResponse = await RestClient.AuthenticateAndExecuteTaskAsync<List<MediaDetails>>(request, _accessTokenProvider)
				.ConfigureAwait(false);
			HandleErrorResponse(groupMediaResponse);
			return groupMediaResponse.Data;
		}

		public async Task AddMediaToGroupAsync(string hash, string groupId)
		{
			var request = new RestRequest("/group/{groupId}/videos", Method.POST);
			request.AddUrlSegment("groupId", groupId);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;
			// The hash goes into a JSON body shaped as {"mediaHash": ...}.
			// RemoveMediaFromGroupAsync sends the same body to the same path, but with DELETE
			// instead of POST.
			var mediaHash = new { mediaHash = hash };
			request.AddBody(mediaHash);
			var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);

			HandleErrorResponse(response);
		}

		public async Task RemoveMediaFromGroupAsync(string hash, string groupId)
		{
			var request = new RestRequest("/group/{groupId}/videos", Method.DELETE);
			request.AddUrlSegment("groupId", groupId);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;
			var mediaHash = new { mediaHash = hash };
			request.AddBody(mediaHash);
			var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);

			HandleErrorResponse(response);
		}


		
		public async Task AddMemberToGroupAsync(string memberEmail, string role, string groupId)
		{
			// Here the group id is placed into the path by string interpolation rather than as a
			// URL segment. The body carries the email and role under the keys emailAddress and
			// role, passed as given.
			var request = new RestRequest($"group/{groupId}/members", Method.POST);
			request.AddHeader("Accept", "application/json");
			request.RequestFormat = DataFormat.Json;
			var groupMember = new { emailAddress = memberEmail, role = role };
			request.AddBody(groupMember);

			var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponse(response);
		}

		/// <summary>
		/// Maps the status to an outcome: 401 and 403 throw UnauthorizedUserException, and 409
		/// throws UserAlreadyInGroupException. 400 and 404 throw EntityNotFoundException, and the
		/// WebDAV unprocessable-entity status throws ArgumentException. Only 200 and 204 return
		/// normally.
		/// </summary>
		private static void HandleErrorResponse(IRestResponse response)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
				case HttpStatusCode.Forbidden:
					throw new UnauthorizedUserException("user is not authorized");
				case HttpStatusCode.Conflict:
					throw new UserAlreadyInGroupException();
				case HttpStatusCode.BadRequest:
				case HttpStatusCode.NotFound:
					throw new EntityNotFoundException("group was not found");
				case WebDAVStatusCodes.UnprocessableEntity:
					throw new ArgumentException("media was not found");
				case HttpStatusCode.OK:
				case HttpStatusCode.NoContent:
					return;
			}
			// Any other status ends here, 201 Created included.
			throw new PresentApiException($"request failed with status code: {response.StatusCode}");
		}
	}
}
