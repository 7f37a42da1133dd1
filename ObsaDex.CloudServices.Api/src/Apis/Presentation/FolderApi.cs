/*
 * Creates folders and reads a user's root folder through the api/v1/folder endpoint. Each call
 * builds a RestSharp request and sends it with the token provider through the authenticating
 * extension. The response then goes to one shared status mapper, and the deserialized FolderDto is
 * returned. The mapper throws for every status except 200 and 201, so a returned value always
 * follows one of those two.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;

using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class FolderApi : BaseApi, IFolderApi
    {
        /// <summary>
        /// This is the resource segment for the root lookup, so the request goes to
        /// api/v1/folder/root?userId={id}.
        /// </summary>
        private const string _rootFolder = "root";

        public FolderApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "api/v1/folder")
        {
        }

        public async Task<FolderDto> CreateFolderAsync(string obsaDexId, string name, string parentFolderHash = null)
        {
            // The parent hash is used as the resource path, so the POST targets
            // api/v1/folder/{hash}. The owner ID and the new folder's name go in the JSON body.
            var request = new RestRequest(parentFolderHash, Method.POST) { RequestFormat = DataFormat.Json };

            request.AddBody(new CreateFolderRequest()
            {
                ObsaDexId = obsaDexId,
                Name = name
            });

            var response = await RestClient.AuthenticateAndExecuteTaskAsync<FolderDto>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponse(response);

            return response.Data;
        }

        public async Task<FolderDto> GetRootFolderAsync(string obsaDexId)
        {
            var request = new RestRequest(_rootFolder);
            request.AddQueryParameter("userId", obsaDexId);

            var response = await RestClient.AuthenticateAndExecuteTaskAsync<FolderDto>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponse(response);

            return response.Data;
        }

        static void HandleErrorResponse(IRestResponse response)
        {
            switch (response.StatusCode)
            {
                // A 401 and a 403 both surface as the same unauthorized exception.
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    throw new UnauthorizedUserException("user is not authorized");

                // A 400 is reported as not found as well, so a bad hash and a missing folder look
                // the same to callers.
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.NotFound:
                    {
                        throw new EntityNotFoundException("folder was not found");
                    }
                default:
                    // Any other status, for example 500, throws, and the response body is included
                    // in the message.
                    if (response.StatusCode != HttpStatusCode.OK &&
                        response.StatusCode != HttpStatusCode.Created)
                    {
                        throw new PresentApiException($"request failed with status code: {response.StatusCode} content: {response.Content()}");
                    }

                    break;
            }
        }
    }
}
