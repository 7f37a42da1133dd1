using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	/// <summary>
	/// Builds storage clients for a caller's token provider.
	/// </summary>
	public interface IStorageClientFactory
	{
		IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider, StorageClientConfig storageClientConfig);

		IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider);
	}
}
