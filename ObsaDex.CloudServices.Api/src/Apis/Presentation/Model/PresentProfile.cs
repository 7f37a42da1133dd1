#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// The signed-in user's presentation profile.
	/// </summary>
	public class PresentProfile : BaseUserDto
	{
	}
}
