/*
 * One batch item: metadata plus a status; only items with status Ok are kept.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class MultipleMetadataResponse
	{
		public MetadataResponse Result { get; set; }

		public BatchItemResultStatusEnum StatusCode { get; set; }
	}
}
