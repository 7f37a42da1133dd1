namespace ObsaDex.CloudServices.Api
{
	/// <summary>
	/// Where a service lives. A factory shares one config with every client it builds.
	/// </summary>
	public class ApiConfig
	{
		/// <summary>
		/// The service's address, without a version path.
		/// </summary>
		public string BaseUrl { get; set; }
	}
}
