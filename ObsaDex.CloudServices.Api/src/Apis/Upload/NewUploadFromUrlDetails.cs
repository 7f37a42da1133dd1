/*
 * Settings for an upload fetched from a URL, with a hint, an assessment flag, a content type and a
 * file name.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class NewUploadFromUrlDetails
	{
		public string FileUrl { get; set; }
		public IMultiplexingHint MultiplexingHint { get; set; }
		public bool ShouldGenerateAssessment { get; set; }
		public string ContentType { get; set; }
		public string FileName { get; set; }
	}
}
