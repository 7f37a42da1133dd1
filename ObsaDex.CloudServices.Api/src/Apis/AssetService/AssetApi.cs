/*
 * Client for the asset endpoints of the asset service under "api/v2", with RestClient and the
 * token provider supplied by BaseApi. Each method validates its arguments and throws
 * ArgumentException before any request is sent. It then builds a JSON request with an Accept
 * header and executes it with authentication. Status 404 maps to ResourceDoesNotExistException,
 * 409 on create to ResourceAlreadyExistsException, and 401 to UnauthorizedException on create and
 * delete. Anything else that is not 200 throws an unexpected-response exception, and the get
 * methods only single out 404, so a 401 there becomes OAuth.UnexpectedServerResponseException.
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
    public interface IAssetApi
    {
        /// <summary>
        /// Gets the asset associated with the collection and asset keys.
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="assetKey">The key of the asset</param>
        /// <returns>The requested asset.</returns>
        Task<Asset> GetAssetAsync(string collectionName, string assetKey);

        /// <summary>
        /// Gets the assets belonging to a collection.
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="filter">Optional filter in the format "MyProp1,MyProp2/Value"</param>
        /// <returns>The collection of assests</returns>
        Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName, string filter = null);

        /// <summary>
        /// Creates an asset.
        /// </summary>
        /// <param name="createRequest">The asset info.</param>
        /// <returns>The asset response info.</returns>
        Task<Asset> CreateAssetAsync(CreateAssetRequest createRequest);

        /// <summary>
        /// Deletes an asset.
        /// </summary>
        /// <param name="collectionName">The name of the collection the asset belongs to.</param>
        /// <param name="assetKey">The key of the asset.</param>
        Task DeleteAssetAsync(string collectionName, string assetKey);
    }

    /// <summary>
    /// An API that calls into the AssetService to create, retrieve and delete assets.
    /// </summary>
    public class AssetApi : BaseApi, IAssetApi
    {
        public AssetApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, "api/v2")
        {
        }

        /// <summary>
        /// Example: collection "docs" and key "a1" request assets/docs/a1. Only 200 returns the
        /// asset.
        /// </summary>
        public async Task<Asset> GetAssetAsync(string collectionName, string assetKey)
        {
            // IsNullOrWhiteSpace also rejects blank strings such as "  ", not just null and empty.
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty",
                    "collectionName");
            }

            if (string.IsNullOrWhiteSpace(assetKey))
            {
                throw new ArgumentException("The asset key cannot be null or empty",
                    "assetKey");
            }

            // The two values are inserted into the path by string.Format as given.
            var url = string.Format("assets/{0}/{1}", collectionName, assetKey);

            var request = new RestRequest
            {
                Resource = url,
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");

            var response = await RestClient.AuthenticateAndExecuteTaskAsync<Asset>(
                request, _accessTokenProvider).ConfigureAwait(false);

            // 404 is tested first so a missing asset gets its own exception; every other non-200
            // status, including 401, throws the unexpected-response exception.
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
        /// Returns the deserialized list only on 200; 404 and other statuses throw as in
        /// GetAssetAsync.
        /// </summary>
        public async Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName,
            string filter = null)
        {
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty",
                    "collectionName");
            }

            var url = string.Format("assets/{0}", collectionName);
            // A blank or whitespace filter is dropped, so no query string is added.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                // The filter is appended as given. Example: collection "docs" with filter
                // "Title/Intro" gives assets/docs?filter=Title/Intro.
                url = string.Format("{0}?filter={1}", url, filter);
            }

            var request = new RestRequest
            {
                Resource = url,
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");

            var response = await RestClient.AuthenticateAndExecuteTaskAsync
                <List<Asset>>(request, _accessTokenProvider).ConfigureAwait(false);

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
        /// All checks read properties of createRequest, so a null request throws
        /// NullReferenceException before any validation message.
        /// </summary>
        public async Task<Asset> CreateAssetAsync(CreateAssetRequest createRequest)
        {
            if (string.IsNullOrWhiteSpace(createRequest.CollectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty");
            }

            // Only upper-case letters are rejected. Example: "Docs" fails, while "docs-2" passes
            // because digits and symbols are allowed.
            if (createRequest.CollectionName.ToCharArray().Any(char.IsUpper))
            {
                throw new ArgumentException(
                    "The collection name must contain only lower-case characters");
            }

            if (string.IsNullOrWhiteSpace(createRequest.Name))
            {
                throw new ArgumentException("The asset name cannot be null or empty");
            }

            // Content is required as well, so an empty asset cannot be created through this
            // method.
            if (string.IsNullOrWhiteSpace(createRequest.Content))
            {
                throw new ArgumentException("The asset content cannot be null or empty");
            }

            var request = new RestRequest
            {
                Resource = "assets",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");
            // The whole CreateAssetRequest is serialized as the JSON body, including the
            // collection name checked above.
            request.AddBody(createRequest);

            var response = await RestClient.AuthenticateAndExecuteTaskAsync
                <Asset>(request, _accessTokenProvider).ConfigureAwait(false);

            // 401, 404 and 409 each map to a specific exception; only 200 counts as a successful
            // create.
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case System.Net.HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());
                case System.Net.HttpStatusCode.Conflict:
                    throw new ResourceAlreadyExistsException(response.ToErrorString());
                default:
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        throw new UnexpectedServerResponseException(response.ToErrorString());
                    }
                    // Reached only on 200, so callers receive the server's view of the new asset.
                    return response.Data;
            }
        }

        /// <summary>
        /// Both keys are checked the same way as in GetAssetAsync; success is 200, and a 204 would
        /// throw.
        /// </summary>
        public async Task DeleteAssetAsync(string collectionName, string assetKey)
        {
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty",
                    "collectionName");
            }
            if (string.IsNullOrWhiteSpace(assetKey))
            {
                throw new ArgumentException("The asset key cannot be null or empty", "assetKey");
            }

            var url = string.Format("assets/{0}/{1}", collectionName, assetKey);

            var request = new RestRequest
            {
                Resource = url,
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Accept", "application/json");

            var response = await RestClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);

            // Unlike GetAssetAsync, 401 is separated here and throws UnauthorizedException.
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
