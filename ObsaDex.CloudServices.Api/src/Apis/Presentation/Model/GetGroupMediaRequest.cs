#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Which media of a group to list; an unset filter is not sent.
	/// </summary>
	public class GetGroupMediaRequest
	{
		public string Id { get; set; }
		public int? Take { get; set; }
		public string From { get; set; }
		public bool? IsDownloadable { get; set; }
	}
}
