namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using ObsaDex.CloudServices.Api.Models;

	/// <summary>
	/// Asks for thumbnails of a stored file and tells where they are served.
	/// </summary>
	public interface IThumbnailApi
	{
		Task<IThumbnail> CreateThumbnailAsync(string fileId, ThumbnailRequestInfo thumbnailRequestInfo);

		Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(string fileId, IEnumerable<ThumbnailRequestInfo> thumbnailRequests);

		Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(ThumbnailRequest thumbnailRequest);

		Task<IThumbnail> GetThumbnailAsync(string fileId, string folder, string fileName);
	}
}
