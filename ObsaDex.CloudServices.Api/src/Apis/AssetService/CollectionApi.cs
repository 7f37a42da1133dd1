/*
 * Client for the asset service's collection endpoints under "api/v2" via BaseApi, following the
 * same pattern as AssetApi. Arguments are checked locally and throw ArgumentException before any
 * request is sent. Requests are JSON with an Accept header, sent with the token provider, and
 * their status codes map to exceptions. Listing only separates 404; create separates 401 and 409,
 * building the conflict message from the requested name; delete separates 401 and 404. Any other
 * status besides 200 throws an unexpected-response exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public interface ICollectionApi
    {
        /// <summary>
        /// Gets a collection of all available asset collections.
        /// </summary>
        /// <returns>A list of all available cloud storage buckets (aka "collections").</returns>
        Task<List<AssetCollection>> GetAllCollectionsAsync();

        /// <summary>
        /// Creates a new asset collection.
        /// </summary>
        /// <param name="createRequest">The collection info.</param>
        Task CreateCollectionAsync(CreateCollectionRequest createRequest);

        /// <summary>
        /// Deletes a collection.
        /// </summary>
        /// <param name="name">The name of the collection to delete..</param>
        Task DeleteCollectionAsync(string name);
    }

    /// <summary>
    /// An API that calls into the AssetService to list, create and delete asset collections.
    /// </summary>
    public class CollectionApi : BaseApi, ICollectionApi
    {
        public CollectionApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, "api/v2")
        {
        }

        /// <summary>
        /// Takes no arguments, so there is nothing to validate; 404 throws
        /// ResourceDoesNotExistException and any other non-200 status throws
        /// OAuth.UnexpectedServerResponseException.
        /// </summary>
        public async Task<List<AssetCollection>> GetAllCollectionsAsync()
        {
            var request = new RestRequest
            {
                Resource = "collections",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");

            var response = await RestClient.AuthenticateAndExecuteTaskAsync
                <List<AssetCollection>>(request, _accessTokenProvider).ConfigureAwait(false);

            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                throw new ResourceDoesNotExistException(response.ToErrorString());
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                throw new OAuth.UnexpectedServerResponseException(response.ToErrorString());
            }

            return response.Data;
        }

        /// <summary>
        /// Name, title and description must all be non-blank, and the name must have no upper-case
        /// letters; a null request throws NullReferenceException at the first property read.
        /// </summary>
        public async Task CreateCollectionAsync(CreateCollectionRequest createRequest)
        {
            if (string.IsNullOrWhiteSpace(createRequest.Name))
            {
                throw new ArgumentException("The collection name cannot be empty");
            }

            // Example: "Reports" is rejected, while "reports_2024" passes.
            if (createRequest.Name.ToCharArray().Any(char.IsUpper))
            {
                throw new ArgumentException(
                    "The collection name must contain only lower-case characters");
            }

            if (string.IsNullOrWhiteSpace(createRequest.Title))
            {
                throw new ArgumentException("The collection title cannot be empty");
            }

            if (string.IsNullOrWhiteSpace(createRequest.Description))
            {
                throw new ArgumentException("The collection description cannot be empty");
            }

            var request = new RestRequest
            {
                Resource = "collections",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");
            request.AddBody(createRequest);

            var response = await RestClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);

            // No NotFound case here, so a 404 on create reaches the default branch and throws
            // UnexpectedServerResponseException.
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case System.Net.HttpStatusCode.Conflict:
                    // The message is built from the requested name rather than the response body,
                    // so the server's error text is not included.
                    throw new ResourceAlreadyExistsException(string.Format(
                        "This collection already exists: {0}", createRequest.Name));
                default:
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        throw new UnexpectedServerResponseException(response.ToErrorString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Example: name "docs" sends DELETE collections/docs; only 200 is success.
        /// </summary>
        public async Task DeleteCollectionAsync(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("The collection name cannot be null or empty", "name");
            }

            var url = $"collections/{name}";

            var request = new RestRequest
            {
                Resource = url,
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");

            var response =
                await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).
                    ConfigureAwait(false);

            // 401 and 404 each get a specific exception; all other non-200 statuses throw
            // UnexpectedServerResponseException.
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case System.Net.HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());
                default:
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        throw new UnexpectedServerResponseException(response.ToErrorString());
                    }
                    break;
            }
        }
    }
}
