namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	/// <summary>
	/// The collection to create; the name is lower case.
	/// </summary>
	public class CreateCollectionRequest
	{
		public string Name { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}
}
