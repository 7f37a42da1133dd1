/*
 * Fetches public server information, unlike the other API classes here. InstanceApi is built
 * without a token provider and sends its GET through the plain ExecuteTaskAsync, so no access
 * token is attached. Any status other than 200 throws PresentApiException with the status and raw
 * body. ServerInformation is the deserialization target, holding the description and client id.
 */
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.RestSharp;
#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	
	public class InstanceApi : BaseApi, IInstanceApi
	{
		public InstanceApi(ApiConfig apiConfig) : base(apiConfig, "api/v1")
		{
		}

		public async Task<ServerInformation> GetServerInformationAsync()
		{
			var request = new RestRequest
			{
				Resource = "instanceinformation",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			var response = await RestClient.ExecuteTaskAsync<ServerInformation>(request).ConfigureAwait(false);

			if (response.StatusCode != HttpStatusCode.OK)
			{
				throw new PresentApiException($"Unexpected response when attempting to retrieve server information. Status code: {response.StatusCode}, Response: {response.Content}");
			}
			
			return response.Data;
		}
	}

	public class ServerInformation
	{
		public string InstanceDescription { get; set; }
		public string ClientId { get; set; }
	}
}
