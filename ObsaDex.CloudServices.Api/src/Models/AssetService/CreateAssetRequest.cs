namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	/// <summary>
	/// The asset to create in a collection; the service gives its key.
	/// </summary>
	public class CreateAssetRequest
	{
		public string CollectionName { get; set; }
		public string Name { get; set; }
		public string Content { get; set; }
	}
}
