/*
 * Plain settable fields describing an assessment to create; no validation or defaults are applied
 * here.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class CreateAssessmentRequest
	{
		public string StorageMediaId { get; set; }
		public string Title { get; set; }
		public string Email { get; set; }
		public bool GatherViewersIdentity { get; set; }
		public string ShareUrl { get; set; }
		public string EmbedUrl { get; set; }
	}
}
