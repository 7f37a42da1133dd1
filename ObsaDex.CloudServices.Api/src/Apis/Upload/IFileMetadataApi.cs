using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	/// <summary>
	/// Reads and sets the metadata entries of stored files.
	/// </summary>
	public interface IFileMetadataApi
	{
		Task<MetadataResponse> GetAsync(string id);

		Task<List<MetadataResponse>> GetAsync(IEnumerable<string> ids);

		Task SetAsync(string id, MetadataEntry metadata);

		Task SetAsync(string id, IEnumerable<MetadataEntry> metadata);

		Task UpdateFromXmpAsync(string id, string xmpId);
	}
}
