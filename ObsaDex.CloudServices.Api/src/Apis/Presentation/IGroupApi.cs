/*
 * Group operations: list members and media, add or remove media by hash, and add a member by email
 * with a role string. Each method is keyed by groupId except GetMediaAsync, which takes a request
 * object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IGroupApi
	{
		Task<List<GroupMember>> GetGroupMembersAsync( string groupId );
		Task<List<MediaDetails>> GetMediaAsync( GetGroupMediaRequest getGroupMediaRequest );
		Task AddMediaToGroupAsync( string hash, string groupId );
		Task RemoveMediaFromGroupAsync( string hash, string groupId );
		Task AddMemberToGroupAsync( string memberEmail, string role, string groupId );

	}
}
