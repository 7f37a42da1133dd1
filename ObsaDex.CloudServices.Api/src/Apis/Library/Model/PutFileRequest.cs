namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// A stored file to publish to a destination.
	/// </summary>
	public class PutFileRequest
	{
		public string DestinationId { get; set; }
		public string FileId { get; set; }
		public string Name { get; set; }
		public string Folder { get; set; }
	}
}
