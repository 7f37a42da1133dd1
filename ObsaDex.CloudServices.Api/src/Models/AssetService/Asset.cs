namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	/// <summary>
	/// An asset: content stored under a key in a collection.
	/// </summary>
	public class Asset
	{
		public string Key { get; set; }
		public string CollectionName { get; set; }
		public string Name { get; set; }
		public string Content { get; set; }
	}
}
