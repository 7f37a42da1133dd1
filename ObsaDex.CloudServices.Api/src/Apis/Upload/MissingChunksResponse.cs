/*
 * Response body listing missing chunks, read from the JSON field "missingChunks".
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	[DataContract]
	public class MissingChunksResponse
	{
		[DataMember(Name = "missingChunks")]
		public List<ChunkMetadata> MissingChunks { get; set; }
	}
}
