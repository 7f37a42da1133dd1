namespace ObsaDex.CloudServices.Api.Models
{
	/// <summary>
	/// A stored file: its id and the address its content is served from.
	/// </summary>
	public class ObsaDexFile
	{
		public string Id { get; set; }
		public string ContentUrl { get; set; }
	}
}
