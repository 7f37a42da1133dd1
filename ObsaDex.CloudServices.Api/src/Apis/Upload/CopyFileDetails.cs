/*
 * Settings for copying an existing file by id, with a hint and an assessment flag.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class CopyFileDetails
	{
		public string ExistingFileId { get; set; }
		public string MultiplexingHint { get; set; }
		public bool ShouldGenerateAssessment { get; set; }
	}
}
