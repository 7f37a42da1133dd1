#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// A group the user belongs to.
	/// </summary>
	public class GroupResponse
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}
}
