/*
 * Fetches one user's responses to one survey for a product through an authenticated REST call,
 * under the "api/v1" path given to the base class. GetSurveyResponsesAsync checks its three
 * arguments, builds the URL and query string, and hands the response to HandleErrorResponses,
 * which turns rejected or unexpected statuses into exceptions before the result is read.
 */
namespace ObsaDex.CloudServices.Api.Apis.Survey
{
	using System;
	using System.Linq;
	using System.Net;
	using System.Threading.Tasks;
	using global::RestSharp;
	using ObsaDex.CloudServices.Api.Apis.Errors;
	using ObsaDex.CloudServices.Api.OAuth;
	using ObsaDex.CloudServices.Api.RestSharp;

	public class SurveyApi : BaseApi, ISurveyApi
	{
		public SurveyApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
			: base(tokenProvider, config, "api/v1")
		{
		}

		public async Task<UserSurveyResponses> GetSurveyResponsesAsync(string product, string obsaDexId, string surveyId)
		{
			// Whitespace-only values are rejected as well as null and empty ones, because each
			// value becomes part of the request URL.
			if (string.IsNullOrWhiteSpace(product))
			{
				throw new ArgumentException("Product cannot be null or empty", "product");
			}

			if (string.IsNullOrWhiteSpace(obsaDexId))
			{
				throw new ArgumentException("ObsaDex ID cannot be null or empty", "obsaDexId");
			}

			if (string.IsNullOrWhiteSpace(surveyId))
			{
				throw new ArgumentException("Survey cannot be null or empty", "surveyId");
			}

			var request = new RestRequest
			{
				Resource = "survey/{SurveyId}/{ObsaDexId}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			// The ids fill the path segments and product becomes a query string, e.g.
			// survey/s1/u7?product=p.
			request.AddUrlSegment("SurveyId", surveyId);
			request.AddUrlSegment("ObsaDexId", obsaDexId);
			request.AddQueryParameter("product", product);

			var response =
				await RestClient.AuthenticateAndExecuteTaskAsync<UserSurveyResponses>(request, _accessTokenProvider)
					.ConfigureAwait(false);

			// 404 is accepted as well as 200, so a survey with no stored answers does not throw.
			HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NotFound);
			// On 404 for survey "s1" the caller gets SurveyId "s1" with an empty list instead of
			// null.
			return response != null && response.StatusCode == HttpStatusCode.OK
				? response.Data
				: new UserSurveyResponses { SurveyId = surveyId, SurveyResponses = new System.Collections.Generic.List<UserSurveyResponse>() };

		}

		/// <summary>
		/// 401 maps to UnauthorizedException. 400 and 403 always throw SurveyApiException, even if
		/// they are listed in expected. Any other status that is not in expected also throws
		/// SurveyApiException.
		/// </summary>
		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			switch (response?.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
				case HttpStatusCode.BadRequest:
				case HttpStatusCode.Forbidden:
					throw new SurveyApiException(response.ToErrorString());
			}

			if (!expected.Contains(response.StatusCode))
			{
				throw new SurveyApiException(response.ToErrorString());
			}
		}
	}
}
