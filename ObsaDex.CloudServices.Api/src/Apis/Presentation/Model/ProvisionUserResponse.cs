#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// The user the presentation service provisioned.
	/// </summary>
	public class ProvisionUserResponse : BaseUserDto
	{
	}
}
