namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using System.Threading.Tasks;

	/// <summary>
	/// A thumbnail image of a stored file and where it is served.
	/// </summary>
	public interface IThumbnail
	{
		string FileId { get; set; }
		string FileName { get; set; }
		string Folder { get; set; }
		string Url { get; }
		double TimeOffsetInSeconds { get; set; }
		int Height { get; set; }
		int Width { get; set; }
		int MinDimension { get; set; }

		Task<bool> IsReadyAsync();
	}
}
