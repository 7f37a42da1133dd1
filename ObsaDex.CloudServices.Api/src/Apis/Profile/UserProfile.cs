using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Represents a user profile.  Allows for grouped collections of key/value pairs.
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// The obsaDexId of the owner for this profile
        /// </summary>
        public string ObsaDexId { get; private set; }

        /// <summary>
        /// The name of this profile - a user may have more than one profile.
        /// </summary>
        public string ProfileName { get; private set; }

        /// <summary>
        /// Gets or sets the collection of ProfileItems that make up this user profile
        /// </summary>
        public IDictionary<string, ProfileItem> Data { get; set; }

        /// <summary>
        /// The name of the default profile. Every user has this default profile.
        /// </summary>
        public static readonly string DefaultProfileName = "default";

        /// <summary>
        /// The set of constants for predefined keys in user profiles
        /// </summary>
        public static class DefaultKeys
        {
            /// <summary>
            /// Gets the key string for the "_email" profile element
            /// </summary>
            public static readonly string Email = "_email";

            /// <summary>
            /// Gets the key string for the "_isActivated" profile element
            /// </summary>
            public static readonly string IsActivated = "_isActivated";

            /// <summary>
            /// Gets the key string for the "twitterId" profile element
            /// </summary>
            public static readonly string TwitterId = "twitterId";

            /// <summary>
            /// Gets the key string for the "displayName" profile element
            /// </summary>
            public static readonly string DisplayName = "displayName";

            /// <summary>
            /// Gets the key string for the "_firstname" profile element
            /// </summary>
            public static readonly string FirstName = "_firstName";

            /// <summary>
            /// Gets the key string for the "_lastname" profile element
            /// </summary>
            public static readonly string LastName = "_lastName";

            /// <summary>
            /// Gets the key string for the "profilePictureUrl" profile element
            /// </summary>
            public static readonly string ProfilePictureUrl = "profilePictureUrl";
        }

        /// <summary>
        /// Creates a new profile for the given user.
        /// </summary>
        /// <param name="obsaDexId">The obsaDexId of the user</param>
        /// <param name="profileName">The name of the profile</param>
        public UserProfile(string obsaDexId, string profileName) : this(obsaDexId, profileName, new Dictionary<string, ProfileItem>())
        {
        }

        /// <summary>
        /// Creates a new profile for the given user and sets the provided data items
        /// </summary>
        /// <param name="obsaDexId"> The obsaDexId of the user</param>
        /// <param name="profileName">The name of the profile</param>
        /// <param name="data">The data values in this profile</param>
        public UserProfile(string obsaDexId, string profileName, IEnumerable<KeyValuePair<string, ProfileItem>> data)
        {
            this.ObsaDexId = obsaDexId;
            this.ProfileName = profileName;
            // Data is copied into a new dictionary, so later changes to the passed sequence do not
            // affect this profile. Duplicate keys throw here.
            this.Data = data.ToDictionary(i => i.Key, i => i.Value);
        }

        /// <summary>
        /// Gets the values in this profile serialized as a JSON string
        /// </summary>
        /// <returns>a JSON encode <see cref="string"/> for this user's profile</returns>
        public string DataAsJson()
        {
            return JsonConvert.SerializeObject(Data.ToDictionary(kvp => kvp.Key, GetValueAsRawType));
        }

        /// <summary>
        /// String items serialize as JSON strings and Array items as JSON arrays, which keeps round
        /// trips through AsProfileItem consistent.
        /// </summary>
        private static object GetValueAsRawType(KeyValuePair<string, ProfileItem> kvp)
        {
            if (kvp.Value.Type == ProfileItemType.String)
            {
                return kvp.Value.AsType<string>();
            }

            if (kvp.Value.Type == ProfileItemType.Array)
            {
                return kvp.Value.AsType<IEnumerable<string>>();
            }

            // Data is publicly settable, so an item with any other type stops serialization here.
            throw new InvalidOperationException($"Encountered unexpected ProfileItemType of {kvp.Value.Type}");
        }
    }
}
