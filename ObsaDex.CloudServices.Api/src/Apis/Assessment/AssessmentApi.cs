/*
 * Client for the assessment service's version 2 REST endpoints, built on RestSharp. The
 * constructor appends "/api/v2" to the base URL and registers a Newtonsoft deserializer for three
 * JSON content types, so every call shares one client and one token provider. Each public method
 * builds a request, fills URL segments, sends it through AuthenticateAndExecuteTaskAsync with the
 * token provider, and passes the response to HandleErrorResponses with the status codes it
 * accepts. DeleteAssessmentAsync inspects a 404 itself before that check. Create requests may also
 * carry an optional multiplexing header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentApi : IAssessmentApi
    {
        /// <summary>
        /// Passed to every AuthenticateAndExecuteTaskAsync call so each request is sent with an
        /// OAuth2 access token.
        /// </summary>
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly IRestClient _restClient;

        /// <summary>
        /// Appended to the base URL with no separator handling, so a base URL ending in "/" yields
        /// a double slash before "api".
        /// </summary>
        private readonly string _apiVersionPath = "/api/v2";

        /// <summary>
        /// Optional; when set before CreateAssessmentAsync, its name and value are sent as one
        /// header on the create request only.
        /// </summary>
        public IMultiplexingHint AssessmentMultiplexingHint { get; set; }

        /// <summary>
        /// The field initializer for _apiVersionPath runs before this body, so a base URL X becomes
        /// X/api/v2 for the shared client.
        /// </summary>
        public AssessmentApi(IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
        {
            _accessTokenProvider = accessTokenProvider;
            _restClient = CreateRestClient($"{baseUrl}{_apiVersionPath}");
        }

        /// <summary>
        /// Registering the same Newtonsoft deserializer for all three JSON media types makes typed
        /// responses deserialize whichever of them the server labels its body with.
        /// </summary>
        private IRestClient CreateRestClient(string baseUrl)
        {
            var restClient = RestClientFactory.Create(baseUrl);
            var serializer = new NewtonSoftJsonDeserializer();
            restClient.AddHandler("application/json", serializer);
            restClient.AddHandler("text/json", serializer);
            restClient.AddHandler("text/x-json", serializer);

            return restClient;
        }

        /// <summary>
        /// Sends GET assessment/{assessmentId}; only 200 is accepted, and the deserialized model is
        /// returned.
        /// </summary>
        public async Task<AssessmentModel> GetAssessmentAsync(string assessmentId)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{assessmentId}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("assessmentId", assessmentId);

            IRestResponse<AssessmentModel> response = await _restClient.AuthenticateAndExecuteTaskAsync
                <AssessmentModel>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return response.Data;
        }

        /// <summary>
        /// The service returns a bare list, which is wrapped in AssessmentResponses after a 200
        /// check.
        /// </summary>
        public async Task<AssessmentResponses> GetAssessmentResponsesAsync(string assessmentId)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{assessmentId}/responses",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("assessmentId", assessmentId);

            IRestResponse<List<AssessmentGradeResponseModel>> response =
                await _restClient.AuthenticateAndExecuteTaskAsync
                    <List<AssessmentGradeResponseModel>>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return new AssessmentResponses(response.Data);
        }

        public async Task<AnalyticsReportResponse> GetAnalyticsReportAsync(string id)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{id}/reports/analytics",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("id", id);

            IRestResponse<AnalyticsReportResponse> response =
                await _restClient.AuthenticateAndExecuteTaskAsync
                    <AnalyticsReportResponse>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return response.Data;
        }

        /// <summary>
        /// Accepts 200 or 204. The body is expected to be a JSON string literal that
        /// DeserializeObject unwraps; for any other JSON value, such as an object, the as-cast
        /// gives null.
        /// </summary>
        public async Task<string> GetAssessmentDetailsCsvAsync(string id)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{id}/reports/detailscsv",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("id", id);
            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);

            return JsonConvert.DeserializeObject(RestResponseExtensions.Content(response)) as string;
        }

        /// <summary>
        /// Same flow as GetAssessmentDetailsCsvAsync, against the analyticscsv report.
        /// </summary>
        public async Task<string> GetAssessmentAnalyticsCsvAsync(string id)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{id}/reports/analyticscsv",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("id", id);
            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);

            return JsonConvert.DeserializeObject(RestResponseExtensions.Content(response)) as string;
        }

        /// <summary>
        /// Only 201 Created counts as success here, unlike the GET methods, which expect 200.
        /// </summary>
        public async Task<CreateAssessmentResponseModel> CreateAssessmentAsync(CreateAssessmentModel createAssessmentModel)
        {
            IRestRequest request = GenerateCreateAssessmentWebRequest(createAssessmentModel);
            IRestResponse<CreateAssessmentResponseModel> response =
                await _restClient.AuthenticateAndExecuteTaskAsync
                    <CreateAssessmentResponseModel>(request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponses(response, HttpStatusCode.Created);

            return response.Data;
        }

        /// <summary>
        /// Copies six fields into a CreateAssessmentRequest rather than sending the caller's model,
        /// so other fields on the model never reach the server.
        /// </summary>
        private IRestRequest GenerateCreateAssessmentWebRequest(CreateAssessmentModel createAssessmentModel)
        {
            var requestBody = new CreateAssessmentRequest
            {
                StorageMediaId = createAssessmentModel.StorageMediaId,
                Title = createAssessmentModel.Title,
                Email = createAssessmentModel.Email,
                GatherViewersIdentity = createAssessmentModel.GatherViewersIdentity,
                ShareUrl = createAssessmentModel.ShareUrl,
                EmbedUrl = createAssessmentModel.EmbedUrl
            };

            IRestRequest request = new RestRequest
            {
                Resource = "assessment",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(requestBody);

            // Without a hint, the request carries no extra header.
            if (AssessmentMultiplexingHint != null)
            {
                request.AddHeader(AssessmentMultiplexingHint.GetName(), AssessmentMultiplexingHint.GetValue());
            }

            return request;
        }

        /// <summary>
        /// Returns true on 204, or false when the service reports the assessment as already
        /// missing; every other outcome throws.
        /// </summary>
        public async Task<bool> DeleteAssessmentAsync(string assessmentId,
            bool keepAnalytics)
        {
            IRestRequest request =
                new RestRequest
                {
                    Resource = "assessment/{assessmentId}?keepAnalytics={keepAnalytics}",
                    Method = Method.DELETE,
                    RequestFormat = DataFormat.Json
                };

            request.AddUrlSegment("assessmentId", assessmentId);
            // The query value comes from bool.ToString, so the URL ends in keepAnalytics=True or
            // keepAnalytics=False.
            request.AddUrlSegment("keepAnalytics", keepAnalytics.ToString());

            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);

            // A 404 whose JSON body carries a non-empty "code" means the assessment is already
            // gone, and this returns false instead of throwing. A 404 with no JSON object body is
            // not parsed.
            if (response.StatusCode == HttpStatusCode.NotFound
                && RestResponseExtensions.Content(response).TrimStart().StartsWith("{")
                && !string.IsNullOrEmpty(Newtonsoft.Json.Linq.JObject.Parse(RestResponseExtensions.Content(response))
                    .Value<string>("code")))
            {
                return false;
            }

            // A 404 that did not match the check above reaches HandleErrorResponses and throws
            // AssessmentNotFoundException.
            HandleErrorResponses(response, HttpStatusCode.NoContent);
            return true;
        }

        /// <summary>
        /// Sends a PUT to the assessment's own URL with the new owner id as the body, and succeeds
        /// only on 200.
        /// </summary>
        public async Task TransferAssessmentOwnershipAsync(string assessmentId,
            string newOwnerObsaDexId)
        {
            IRestRequest request = CreateTransferRequest(assessmentId, newOwnerObsaDexId);
            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync(request,
                _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK);
        }

        /// <summary>
        /// Deletes the stored responses, not the assessment. Success is 202 Accepted; the method
        /// returns true whenever it does not throw.
        /// </summary>
        public async Task<bool> ClearAssessmentDataAsync(string assessmentId)
        {
            IRestRequest request = new RestRequest
            {
                Resource = "assessment/{assessmentId}/responses",
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("assessmentId", assessmentId);
            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync
                (request, _accessTokenProvider).ConfigureAwait(false);

            HandleErrorResponses(response, HttpStatusCode.Accepted);
            return true;
        }

        /// <summary>
        /// Static because it uses no instance state; the body is the bare id string serialized as
        /// JSON.
        /// </summary>
        private static RestRequest CreateTransferRequest(string assessmentId, string newOwnerObsaDexId)
        {
            var request = new RestRequest("assessment/{assessmentId}", Method.PUT){RequestFormat = DataFormat.Json};
            request.AddUrlSegment("assessmentId", assessmentId);
            request.AddBody(newOwnerObsaDexId);

            return request;
        }

        /// <summary>
        /// 401 and 404 are checked before the expected list, so they throw their own exceptions
        /// even if a caller lists them as expected.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response,
            params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new AssessmentNotFoundException(response.ToErrorString());
                default:
                    // Example: expected {OK, NoContent} with a 500 response throws
                    // AssessmentApiException, while a 204 passes.
                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        throw new AssessmentApiException(response.ToErrorString());
                    }
                    break;
            }
        }
    }
}
