using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace ObsaDex.CloudServices.Api.RestSharp
{
	/// <summary>
	/// Reads response bodies with Newtonsoft.Json instead of RestSharp's own deserializer.
	/// </summary>
	public class NewtonSoftJsonDeserializer : IDeserializer
	{
		public T Deserialize<T>(IRestResponse response)
		{
			return JsonConvert.DeserializeObject<T>(RestResponseExtensions.Content(response));
		}
	}
}
