using RestSharp;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api
{
	/// <summary>
	/// Base of the service clients: holds the token provider and a rest client whose base is the
	/// config's address joined to the version path.
	/// </summary>
	public abstract class BaseApi
	{
		protected readonly IOauth2AccessTokenProvider _accessTokenProvider;

		protected BaseApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config, string versionPath)
			: this(config, versionPath)
		{
			_accessTokenProvider = accessTokenProvider;
		}

		/// <summary>
		/// For services that are called without a token.
		/// </summary>
		protected BaseApi(ApiConfig config, string versionPath)
		{
			RestClient = RestClientFactory.Create(config.BaseUrl.TrimEnd('/') + "/" + versionPath.TrimStart('/'));
		}

		protected IRestClient RestClient { get; }
	}
}
