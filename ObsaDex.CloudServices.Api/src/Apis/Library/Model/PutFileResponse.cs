namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// The job that publishes the file.
	/// </summary>
	public class PutFileResponse
	{
		public string JobId { get; set; }
	}
}
