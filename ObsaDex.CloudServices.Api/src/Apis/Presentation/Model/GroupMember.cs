#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// A member of a group and the member's role in it.
	/// </summary>
	public class GroupMember : BaseUserDto
	{
		public string Role { get; set; }
	}
}
