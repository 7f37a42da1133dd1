using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// A file or folder published to a destination.
	/// </summary>
	public class PublishDetail
	{
		public string Id { get; set; }
		public string Name { get; set; }
		[JsonConverter( typeof( StringEnumConverter ) )]
		public PublishType Type { get; set; }
		public string Folder { get; set; }
		public string ContentUrl { get; set; }
	}
}
