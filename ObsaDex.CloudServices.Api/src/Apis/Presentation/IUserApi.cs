using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IUserApi
	{
		/// <summary>
		/// Provisions by ObsaDex ID and returns only a bool.
		/// </summary>
		Task<bool> EnsureUserIsProvisionedByObsaDexIdAsync( string obsaDexId );

		/// <summary>
		/// Provisions by email and returns the full response. displayName may be left null.
		/// </summary>
		Task<ProvisionUserResponse> EnsureUserIsProvisionedAsync( string emailAddress, string displayName = null );

		Task<PresentProfile> GetProfileAsync();

		Task<List<MediaDetails>> GetOwnedVideosAsync( GetOwnedVideosRequest getOwnedVideosRequest );

		/// <summary>
		/// Get the list of groups the user is a member or owner of.
		/// </summary>
		Task<List<GroupResponse>> GetGroupsAsync( GetUserGroupsRequest getUserGroupsRequest );
	}
}
