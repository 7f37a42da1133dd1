#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// A folder of media.
	/// </summary>
	public class FolderDto : BaseFolderDto
	{
	}
}
