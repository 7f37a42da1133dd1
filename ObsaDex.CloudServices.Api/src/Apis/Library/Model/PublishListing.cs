using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// One page of a destination's publishes and how many there are in all.
	/// </summary>
	public class PublishListing
	{
		public List<PublishDetail> Publishes { get; set; }
		public int TotalCount { get; set; }
	}
}
