namespace ObsaDex.CloudServices.Api
{
	/// <summary>
	/// Service addresses used when a caller gives none.
	/// </summary>
	public static class ApiUrls
	{
		/// <summary>
		/// The storage address StorageClient falls back to; settable, so a run can point it elsewhere.
		/// </summary>
		public static string StorageBaseUrl { get; set; } = "https://storage.obsadex.com";
	}
}
