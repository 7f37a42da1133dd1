/*
 * Builds StorageClient instances that share one storage base URL, copying MultiplexingHint and
 * SharedStorageId from the given config. The one-argument Create passes an empty
 * StorageClientConfig, so both values stay null, and a null base URL makes StorageClient use its
 * default.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	public class StorageClientFactory : IStorageClientFactory
	{
		private readonly string _baseStorageUrl;

		public StorageClientFactory(string baseStorageUrl)
		{
			_baseStorageUrl = baseStorageUrl;
		}

		public IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider, StorageClientConfig storageClientConfig)
		{
			return new StorageClient(accessTokenProvider, _baseStorageUrl)
			{
				MultiplexingHint = storageClientConfig.MultiplexingHint,
				SharedStorageId = storageClientConfig.SharedStorageId
			};
		}

		public IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider)
		{
			return Create(accessTokenProvider, new StorageClientConfig());
		}
	}
}
