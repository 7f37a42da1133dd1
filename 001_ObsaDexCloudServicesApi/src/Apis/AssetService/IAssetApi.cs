using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
	public interface IAssetApi
	{
		/// <summary>
		/// Assets are addressed by collection name plus asset key.
		/// </summary>
		Task<List<Asset>> GetAssetsInCollectionAsync( string collectionName, string filter = null );

		Task<Asset> GetAssetAsync( string collectionName, string assetKey );

		/// <summary>
		/// Create an asset.
		/// </summary>
		Task<Asset> CreateAssetAsync( CreateAssetRequest createRequest );

		Task DeleteAssetAsync( string collectionName, string assetKey );
	}
}
