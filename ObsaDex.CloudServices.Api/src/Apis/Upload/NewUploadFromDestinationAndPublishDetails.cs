/*
 * Settings for an upload taken from a destination and a publish id, with a hint, an assessment
 * flag and a content type.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class NewUploadFromDestinationAndPublishDetails
	{
		public string DestinationId { get; set; }
		public string PublishId { get; set; }
		public IMultiplexingHint MultiplexingHint { get; set; }
		public bool ShouldGenerateAssessment { get; set; }
		public string ContentType { get; set; }
	}
}
