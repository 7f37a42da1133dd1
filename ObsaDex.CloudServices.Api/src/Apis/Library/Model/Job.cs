namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// A publishing job and, once done, the publish it made.
	/// </summary>
	public class Job
	{
		public string Id { get; set; }
		public JobStatus Status { get; set; }
		public string PublishId { get; set; }
	}
}
