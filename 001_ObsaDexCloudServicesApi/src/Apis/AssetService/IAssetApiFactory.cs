using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
	/// <summary>
	/// The caller supplies the token provider for each API it creates.
	/// </summary>
	public interface IAssetApiFactory
	{
		IAssetApi CreateAssetApi( IOauth2AccessTokenProvider accessTokenProvider );

		ICollectionApi CreateCollectionApi( IOauth2AccessTokenProvider accessTokenProvider );
	}
}
