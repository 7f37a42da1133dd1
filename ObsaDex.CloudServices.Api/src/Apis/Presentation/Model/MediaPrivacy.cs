/*
 * Privacy levels for media; Unknown is the zero default.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public enum MediaPrivacy
	{
		Unknown,
		Public,
		Listed,
		Unlisted,
		Private,
	}
}
