/*
 * Declares the profile calls: create, upsert, single reads by id or by email together with a
 * profile name, batch reads that return dictionaries, and deletes that report a bool. The reads
 * for many users map each key to a list of profiles, while GetProfilesAsync maps each key to one
 * profile.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Creates, reads, updates and deletes user profiles.
    /// </summary>
    public interface IProfileApi
    {
        Task CreateProfileAsync(UserProfile userProfile);

        Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName);

        Task<UserProfile> GetProfileByEmailAsync(string emailAddress, string profileName);

        /// <summary>
        /// profileNames and keys are optional and are null when left out.
        /// </summary>
        Task<Dictionary<string, UserProfile>> GetProfilesAsync(string obsaDexId, IEnumerable<string> profileNames = null,
                                                               IEnumerable<string> keys = null);

        Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(
            IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(
            IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Task UpsertProfileAsync(UserProfile userProfile);

        Task<bool> DeleteProfileAsync(UserProfile userProfile);

        Task<bool> DeleteProfileAsync(string obsaDexId, string profileName);
    }
}
