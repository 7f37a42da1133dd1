/*
 * The folder creation body; the DataMember attributes carry no Name, so the keys follow the
 * property names.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	[DataContract]
	public class CreateFolderRequest
	{
		[DataMember]
		public string ObsaDexId { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
