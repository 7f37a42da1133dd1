/*
 * Transcription settings; Unknown is the zero default, distinct from None.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public enum TranscriptionOption
	{
		Unknown,
		None,
		Automatic
	}
}
