/*
 * Result of creating a file: its id and URI, read from the JSON fields "fileId" and "fileUri".
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	[DataContract]
	public class NewResult
	{
		[DataMember(Name = "fileId")]
		public string FileId { get; set; }
		[DataMember(Name = "fileUri")]
		public string FileUri { get; set; }
	}
}
