/*
 * Contract for adding, removing, listing and inspecting software keys tied to an ObsaDex ID.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public interface IActivationKeyApi
	{
		Task AddKeyAsync( string obsaDexId, string key );

		Task DeleteKeyAsync( string obsaDexId, string key );

		Task<UserKeys> GetKeysAsync( string obsaDexId );

		Task<KeyItem> GetKeyInfoAsync( string obsaDexId, string key );
	}
}
