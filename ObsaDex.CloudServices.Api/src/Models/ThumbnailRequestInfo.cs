namespace ObsaDex.CloudServices.Api.Models
{
	/// <summary>
	/// One thumbnail to create: the folder and file name it is served under.
	/// </summary>
	public class ThumbnailRequestInfo
	{
		public string Folder { get; set; }
		public string FileName { get; set; }
	}
}
