/*
 * One metadata name/value pair, as sent to and read from the service.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class MetadataEntry
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
