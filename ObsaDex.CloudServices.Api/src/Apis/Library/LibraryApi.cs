/*
 * Every public call builds a RestRequest from a relative route and its URL segments, then sends it
 * through AuthenticateAndExecuteTaskAsync so the access token is attached. The response goes to
 * HandleErrorResponse with the status the call expects, and that check runs before any body is
 * read. ExecuteAsync is this shared path for the calls that return a model; RemoveDestinationAsync
 * runs the same steps itself so it can answer a 404 on its own. The filtered destination overloads
 * fetch the full list once and filter it locally. The short ListPublishesAsync overloads all end
 * in the three-argument one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	/// <summary>
	/// Library endpoints under "api/v1": the user's destinations, publishing a stored file to one,
	/// the publishing job and the destination's publishes. Bodies are read with Newtonsoft.Json, so
	/// the models' enum converters apply.
	/// </summary>
	public class LibraryApi : BaseApi, ILibraryApi
	{
		public LibraryApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
			: base(accessTokenProvider, config, "api/v1")
		{
		}

		public uint AssetScaleFactor { get; set; }

		/// <summary>
		/// True when the destination was removed, false when there is none with that id.
		/// </summary>
		public async Task<bool> RemoveDestinationAsync(string destinationId)
		{
			var request = new RestRequest("destinations/{destinationId}", Method.DELETE);
			request.AddUrlSegment("destinationId", destinationId);

			var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			// This is checked before HandleErrorResponse, which would throw
			// ResourceDoesNotExistException for a 404; checking first is how a missing destination
			// becomes false instead of an exception.
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				return false;
			}
			// Only 204 counts as success here; a 200 still throws
			// UnexpectedServerResponseException.
			HandleErrorResponse(response, HttpStatusCode.NoContent);
			return true;
		}

		public async Task<List<Destination>> GetUserDestinationsAsync()
		{
			return await ExecuteAsync<List<Destination>>(new RestRequest("destinations")).ConfigureAwait(false);
		}

		/// <summary>
		/// Called with no arguments, overload resolution picks the parameterless
		/// GetUserDestinationsAsync, not this params form. An explicit empty array does reach the
		/// filter, where All over no actions is true, so nothing is dropped.
		/// </summary>
		public Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions)
		{
			return GetUserDestinationsAsync(requiredSupportedActions, null);
		}

		/// <summary>
		/// An explicit empty array of types drops every destination, because Contains over no types
		/// is false; this is unlike the actions filter. Pass null to skip this filter.
		/// </summary>
		public Task<List<Destination>> GetUserDestinationsAsync(params DestinationType[] destinationTypes)
		{
			return GetUserDestinationsAsync(null, destinationTypes);
		}

		/// <summary>
		/// The destinations that support every required action and whose type is among the given
		/// ones; a null list filters nothing.
		/// </summary>
		public async Task<List<Destination>> GetUserDestinationsAsync(IEnumerable<DestinationAction> requiredSupportedActions,
			IEnumerable<DestinationType> destinationTypes)
		{
			var destinations = await GetUserDestinationsAsync().ConfigureAwait(false);
			return destinations
				.Where(d => requiredSupportedActions == null || requiredSupportedActions.All(a => d.SupportedActions.Contains(a)))
				.Where(d => destinationTypes == null || destinationTypes.Contains(d.Type))
				.ToList();
		}

		public async Task<PutFileResponse> PutFileInDestinationAsync(PutFileRequest request)
		{
			var restRequest = new RestRequest("destinations/{destinationId}/files", Method.POST);
			restRequest.AddUrlSegment("destinationId", request.DestinationId);
			// The whole request, DestinationId included, becomes the JSON body besides filling the
			// route segment.
			restRequest.AddJsonBody(request);

			// The server answers a publish with 202, not 200; the PutFileResponse is read only
			// after that status has passed the check.
			return await ExecuteAsync<PutFileResponse>(restRequest, HttpStatusCode.Accepted).ConfigureAwait(false);
		}

		public Task<PublishListing> ListPublishesAsync(string destinationId)
		{
			return ListPublishesAsync(destinationId, null, null);
		}

		public Task<PublishListing> ListPublishesAsync(string destinationId, LibraryApiPaginationOption pagination)
		{
			return ListPublishesAsync(destinationId, null, pagination);
		}

		/// <summary>
		/// A literal null as the second argument matches both this overload and the pagination one,
		/// so it will not compile; callers cast it or use the three-argument form.
		/// </summary>
		public Task<PublishListing> ListPublishesAsync(string destinationId, string folder)
		{
			return ListPublishesAsync(destinationId, folder, null);
		}

		/// <summary>
		/// The folder and the page are sent only when given.
		/// </summary>
		public async Task<PublishListing> ListPublishesAsync(string destinationId, string folder,
			LibraryApiPaginationOption pagination)
		{
			var request = new RestRequest("destinations/{destinationId}/publishes");
			request.AddUrlSegment("destinationId", destinationId);
			if (folder != null)
			{
				request.AddQueryParameter("folder", folder);
			}
			if (pagination != null)
			{
				// The values are formatted with the invariant culture so the query holds plain
				// digits in any locale; for example, Skip 20 and Take 10 add skip=20&take=10.
				request.AddQueryParameter("skip", pagination.Skip.ToString(System.Globalization.CultureInfo.InvariantCulture));
				request.AddQueryParameter("take", pagination.Take.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			return await ExecuteAsync<PublishListing>(request).ConfigureAwait(false);
		}

		public async Task<PublishDetail> GetPublishAsync(string destinationId, string publishId)
		{
			var request = new RestRequest("destinations/{destinationId}/publishes/{publishId}");
			request.AddUrlSegment("destinationId", destinationId);
			request.AddUrlSegment("publishId", publishId);

			return await ExecuteAsync<PublishDetail>(request).ConfigureAwait(false);
		}

		public async Task<Job> GetJobAsync(string jobId)
		{
			var request = new RestRequest("jobs/{jobId}");
			request.AddUrlSegment("jobId", jobId);

			return await ExecuteAsync<Job>(request).ConfigureAwait(false);
		}

		/// <summary>
		/// Defaults to expecting 200. The body is deserialized only after HandleErrorResponse has
		/// let the status through, so an error body never reaches JsonConvert.
		/// </summary>
		private async Task<T> ExecuteAsync<T>(IRestRequest request, HttpStatusCode expected = HttpStatusCode.OK)
		{
			var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
			HandleErrorResponse(response, expected);
			return JsonConvert.DeserializeObject<T>(response.Content());
		}

		/// <summary>
		/// 401 becomes UnauthorizedException and 404 ResourceDoesNotExistException; any other status
		/// but the expected one, UnexpectedServerResponseException.
		/// </summary>
		private static void HandleErrorResponse(IRestResponse response, HttpStatusCode expected)
		{
			// 401 and 404 are turned into their own exceptions before the expected status is
			// compared, so even a call that expects 404 would throw here.
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
				case HttpStatusCode.NotFound:
					throw new ResourceDoesNotExistException(response.ToErrorString());
			}
			if (response.StatusCode != expected)
			{
				// The raw response is handed to the exception along with the error text.
				throw new UnexpectedServerResponseException(response.ToErrorString(), response);
			}
		}
	}
}
