using System;

namespace ObsaDex.CloudServices.Api.Models
{
	/// <summary>
	/// What the storage service holds about a file.
	/// </summary>
	public class FileMetadata
	{
		public string Id { get; set; }
		public string FileName { get; set; }
		public string ObsaDexId { get; set; }
		public bool IsComplete { get; set; }
		public Uri ContentUri { get; set; }
	}
}
