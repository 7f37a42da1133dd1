#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// A media item as the presentation service lists it.
	/// </summary>
	public class MediaDetails : BaseMediaDto
	{
	}
}
