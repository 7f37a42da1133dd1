/*
 * Builds the presentation API clients. Every creator takes an access token provider except
 * CreateInstanceApi, which builds its client without one.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IPresentApiFactory
	{
		IUserApi CreateUserApi( IOauth2AccessTokenProvider accessTokenProvider );

		IMediaApi CreateMediaApi( IOauth2AccessTokenProvider accessTokenProvider );

		IEntitlementsApi CreateEntitlementsApi( IOauth2AccessTokenProvider accessTokenProvider );

		IInstanceApi CreateInstanceApi();

		IGroupApi CreateGroupApi( IOauth2AccessTokenProvider accessTokenProvider );

		IFolderApi CreateFolderApi( IOauth2AccessTokenProvider accessTokenProvider );
	}
}
