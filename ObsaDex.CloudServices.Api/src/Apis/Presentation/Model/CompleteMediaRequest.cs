/*
 * The body for the media completion PUT, naming the uploaded file ids and the description. The
 * DataMember names fix the camelCase JSON keys for serializers that honor data contracts, such as
 * Json.NET, which ToString uses.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{

	[DataContract]
	public class CompleteMediaRequest
	{
		[DataMember(Name = "mediaFileId")]
		public string MediaFileId { get; set; }

		[DataMember(Name = "posterFileId")]
		public string PosterFileId { get; set; }

		[DataMember(Name = "xmpFileId")]
		public string XmpFileId { get; set; }

		[DataMember(Name = "spritesFileId")]
		public string SpritesFileId { get; set; }

		[DataMember(Name = "description")]
		public string Description { get; set; }


		public override string ToString()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}
	}
}
