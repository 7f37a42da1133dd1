using System.Diagnostics.CodeAnalysis;
using ObsaDex.CloudServices.Api.Clients.Presentation;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	//This class is an easy way for other library users to overload behavior when creating an upload client.
	//It is very unlikely that we would want to break backwards compatibility here.
	[ExcludeFromCodeCoverage]
	public class StorageClientConfig
	{
		public IMultiplexingHint MultiplexingHint { get; set; }
		public string SharedStorageId { get; set; }
	}
}
