#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Which of a user's groups to list; an unset filter is not sent.
	/// </summary>
	public class GetUserGroupsRequest
	{
		public string ObsaDexId { get; set; }
		public int? Take { get; set; }
		public string From { get; set; }
	}
}
