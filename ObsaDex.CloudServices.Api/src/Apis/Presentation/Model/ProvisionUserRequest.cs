#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Provisions a user by ObsaDex ID, or by email and display name.
	/// </summary>
	public class ProvisionUserRequest
	{
		public string ObsaDexId { get; set; }
		public string EmailAddress { get; set; }
		public string DisplayName { get; set; }
	}
}
