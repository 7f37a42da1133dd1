using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Models
{
	/// <summary>
	/// The thumbnails to create for one file.
	/// </summary>
	public class ThumbnailRequest
	{
		public ThumbnailRequest(string fileId, List<ThumbnailRequestInfo> thumbnails)
		{
			FileId = fileId;
			Thumbnails = thumbnails;
		}

		public string FileId { get; set; }
		public List<ThumbnailRequestInfo> Thumbnails { get; set; }
	}
}
