/*
 * Factory that holds one ApiConfig and builds AssetApi or CollectionApi clients from it, each with
 * the token provider passed to that call. Each method returns a new client instance, so callers
 * needing one client per token can call it repeatedly.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public interface IAssetApiFactory
    {
        IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider);

        ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider);
    }

    public class AssetApiFactory : IAssetApiFactory
    {
        private readonly ApiConfig _config;

        public AssetApiFactory(ApiConfig config)
        {
            _config = config;
        }

        public IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new AssetApi(accessTokenProvider, _config);
        }

        public ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new CollectionApi(accessTokenProvider, _config);
        }
    }
}
