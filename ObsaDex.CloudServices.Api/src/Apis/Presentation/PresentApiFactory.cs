/*
 * Builds the API clients from one ApiConfig held for the factory's lifetime, and each call returns
 * a new instance. Every client except the instance API is also handed the caller's access-token
 * provider. The instance API needs none because its request is sent unauthenticated.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class PresentApiFactory : IPresentApiFactory
	{
		readonly ApiConfig _config;

		public PresentApiFactory(ApiConfig config)
		{
			_config = config;
		}

		public IUserApi CreateUserApi(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return new UserApi(accessTokenProvider, _config);
		}

		public IMediaApi CreateMediaApi(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return new MediaApi(accessTokenProvider, _config);
		}


		public IEntitlementsApi CreateEntitlementsApi(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return new EntitlementsApi(accessTokenProvider, _config);
		}

		public IInstanceApi CreateInstanceApi()
		{
			return new InstanceApi(_config);
		}

		public IGroupApi CreateGroupApi(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return new GroupApi(accessTokenProvider, _config);
		}
		
		public IFolderApi CreateFolderApi(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return new FolderApi(accessTokenProvider, _config);
		}
	}
}
