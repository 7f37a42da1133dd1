namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	using global::RestSharp;
	using System.Net;
	using System.Threading.Tasks;
	using ObsaDex.CloudServices.Api.RestSharp;

	/// <summary>
	/// Holds the location of a thumbnail image; Url is fixed at construction, while the other
	/// fields are descriptive.
	/// </summary>
	public class Thumbnail : IThumbnail
	{
		/// <summary>
		///   The file id for the file to which the thumbnail points.
		/// </summary>
		public string FileId
		{
			get;
			set;
		}

		public string FileName
		{
			get;
			set;
		}

		public string Folder
		{
			get;
			set;
		}

		/// <summary>
		///   The url to the thumbnail.
		/// </summary>
		public string Url
		{
			get;
		}

		public double TimeOffsetInSeconds
		{
			get;
			set;
		}

		public int Height
		{
			get;
			set;
		}

		public int Width
		{
			get;
			set;
		}

		/// <summary>
		///   The smallest dimension of the image in pixels
		/// </summary>
		public int MinDimension
		{
			get;
			set;
		}

		public Thumbnail(string url)
		{
			Url = url;
		}

		/// <summary>
		///   Checks if the thumbnail is ready
		/// </summary>
		/// <returns>Returns true if the thumbnail is ready</returns>
		public async Task<bool> IsReadyAsync()
		{
			// A HEAD request with no authentication is sent; any status other than 200, including
			// errors, reads as not ready.
			var statusCode = (await RestClientFactory.Create(Url).ExecuteTaskAsync(new RestRequest(Method.HEAD)).ConfigureAwait(false)).StatusCode;

			return (statusCode == HttpStatusCode.OK) ? true : false;
		}
	}
}
