namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// Which page of publishes to list.
	/// </summary>
	public class LibraryApiPaginationOption
	{
		public int Skip { get; set; }
		public int Take { get; set; }
	}
}
