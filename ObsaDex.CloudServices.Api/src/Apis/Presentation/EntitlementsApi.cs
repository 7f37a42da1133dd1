/*
 * Fetches named entitlement values from the api/v1 entitlements endpoint. The requested names are
 * joined into one comma-separated "items" query parameter. The request is sent with a token from
 * the provider through the authenticating RestSharp extension. Statuses other than 200 become
 * exceptions, and the JSON body is read as a flat string-to-string map.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;
using System.Linq;
using RestSharp.Authenticators;

using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class EntitlementsApi : BaseApi, IEntitlementsApi
    {
        public EntitlementsApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "api/v1")
        {
        }

        public async Task<IDictionary<string, string>> GetEntitlementsAsync(string[] whichEntitlements)
        {
            var request = CreateEntitlementsRequest(whichEntitlements);
            var response = await RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponse(response);

            return JsonConvert.DeserializeObject<IDictionary<string, string>>(response.Content());
        }

        private static RestRequest CreateEntitlementsRequest(string[] whichEntitlements)
        {
            // An empty array throws here, before any request is built or sent.
            if (whichEntitlements.Length == 0)
            {
                throw new ArgumentException("must supply one or more entitlements to get");
            }

            var request = new RestRequest("/entitlements");
            // For example, {"plan", "seats"} becomes the query items=plan,seats.
            var itemsToGetList = string.Join(",", whichEntitlements);
            request.AddParameter("items", itemsToGetList, ParameterType.QueryString);
            return request;
        }

        private static void HandleErrorResponse(IRestResponse response)
        {
            // 401 is checked first so it gets its own exception type.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedUserException("user is not authorized");
            }

            // Every other non-200 status, including 201 and 204, fails here.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new PresentApiException($"request failed with status code: {response.StatusCode}");
            }
        }
    }
}
