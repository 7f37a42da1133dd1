/*
 * The body for the media create POST, with camelCase keys fixed by the DataMember names.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	[DataContract]
	public class CreateMediaRequest
	{
		[DataMember(Name = "title")]
		public string Title { get; set; }

		[DataMember(Name = "parentFolderHash")]
		public string ParentFolderHash { get; set; }

		/// <summary>
		/// StringEnumConverter makes Json.NET write the enum member's name rather than its number,
		/// both here and for TranscriptionOption below.
		/// </summary>
		[DataMember(Name = "privacy")]
		[JsonConverter(typeof(StringEnumConverter))]
		public MediaPrivacy Privacy { get; set; }

		[DataMember(Name = "transcriptionOption")]
		[JsonConverter(typeof(StringEnumConverter))]
		public TranscriptionOption TranscriptionOption { get; set; }

		[DataMember(Name = "mediaFileId")]
		public string MediaFileId { get; set; }

		[DataMember(Name = "description")]
		public string Description { get; set; }
	}
}
