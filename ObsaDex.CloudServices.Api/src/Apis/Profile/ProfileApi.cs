using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.SystemExtensions;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Provides basic operations to manage user profiles through Cloud Services API.
    /// </summary>
    public class ProfileApi : IProfileApi
    {
        /// <summary>
        /// The path the API version for the profile API: /api/v1.
        /// </summary>
        public static readonly string ProfileApiVersionPath = "/api/v1";

        /// <summary>
        /// Gets the default name for user profiles: default
        /// </summary>
        public static readonly string DefaultProfileName = "default";
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;

        private readonly string _profileApiBaseUrl;
        private readonly IRestClient _restClient;

        /// <summary>
        /// Creates an instance of the profile API wrapper
        /// </summary>
        /// <param name="accessTokenProvider">The provider that should be used to get OAuth access tokens</param>
        /// <param name="accountSiteUrl">The URL of the account site.</param>
        public ProfileApi(IOauth2AccessTokenProvider accessTokenProvider, string accountSiteUrl)
        {
            // The URL is parsed here so a malformed accountSiteUrl throws UriFormatException at
            // construction rather than on the first call.
            Uri accountSiteUri = new Uri(accountSiteUrl);
            _profileApiBaseUrl = accountSiteUri.GetBaseUri();
            this._accessTokenProvider = accessTokenProvider;
            // Every request resource below is relative to this base, so all profile calls go to
            // the account site's base URI plus /api/v1.
            _restClient = RestClientFactory.Create(_profileApiBaseUrl + ProfileApiVersionPath);
        }

        /// <summary>
        /// Creates a new user profile in the user's next-level account.
        /// </summary>
        /// <param name="userProfile">The user profile when used to create the new profile</param>
        /// <returns>an awaitable task</returns>
        public async Task CreateProfileAsync(UserProfile userProfile)
        {
            // The body is the profile's Data only; the user ID and profile name travel as URL
            // segments.
            IRestRequest request =
                new RestRequest { Resource = "profiles/{ObsaDexId}/{ProfileName}", Method = Method.POST,
                    RequestFormat = DataFormat.Json};

            request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
            request.AddUrlSegment("ProfileName", userProfile.ProfileName);
            AddBodyParameter(request, userProfile);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            // Only 201 Created counts as success; a 409 becomes ProfileAlreadyExistsException and
            // a 404 becomes ProfileNotFoundException.
            HandleErrorResponses(response, HttpStatusCode.Created);
        }

        /// <summary>
        /// Gets the <see cref="UserProfile"/> with the specified obsaDex ID and profile name
        /// </summary>
        /// <param name="obsaDexId">The id of the user to get profile for</param>
        /// <param name="profileName">The profile name of the profile to get. <see cref="UserProfile.DefaultProfileName"/></param>
        /// <returns>The task with a <see cref="UserProfile"/> for obsaDexId and profileName provided</returns>
        public async Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName)
        {
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", nameof(obsaDexId));
            }

            if (string.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentException("Profile name cannot be null or empty", nameof(profileName));
            }

            IRestRequest request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}/{ProfileName}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("ObsaDexId", obsaDexId);
            request.AddUrlSegment("ProfileName", profileName);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK);

            // The GET response is a single JSON object whose properties are the profile items.
            JObject content = JObject.Parse(response.Content());

            // In order to be legacy-api compatible return the actual obsaDexId in the UserProfile rather than "me"
            string actualUserId = obsaDexId;
            // The comparison is case-insensitive here, so "Me" or "ME" also pick up the real ID
            // from the response. If the response has no obsaDexId property, the literal "me" is
            // kept.
            if (obsaDexId.ToLowerInvariant() == "me" && content.TryGetValue("obsaDexId", out JToken targetToken))
            {
                actualUserId = targetToken.ToString();
            }

            UserProfile userProfile = new UserProfile(actualUserId, profileName);

            // Every property of the response, including obsaDexId itself when present, is copied
            // into Data. A non-string, non-array value goes through AsProfileItem, which may fail
            // on it.
            foreach (KeyValuePair<string, JToken> item in content)
            {
                string itemKey = item.Key;
                ProfileItem itemValue = AsProfileItem(item.Value);

                userProfile.Data.Add(itemKey, itemValue);
            }

            return userProfile;
        }

        /// <summary>
        /// Gets the <see cref="UserProfile"/> associated with the specified email address and the profile name.
        /// </summary>
        /// <param name="emailAddress">A user's email address.</param>
        /// <param name="profileName">The name of the profile to get.</param>
        /// <exception cref="ArgumentException">The specified email address was either null, empty, or whitespace/</exception>
        /// <returns>The UserProfile associated with the email address.  Null if no profile was found.</returns>
        public async Task<UserProfile> GetProfileByEmailAsync(string emailAddress, string profileName)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                throw new ArgumentException("Email address cannot be null or whitespace", nameof(emailAddress));
            }

            if (string.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentException("Profile name cannot be null or whitespace", nameof(profileName));
            }

            Dictionary<string, List<UserProfile>> profiles =
                await GetProfilesByEmailAddressForMultipleUsersAsync(
                    new List<string>() {emailAddress}, new List<string>() {profileName}).ConfigureAwait(false);

            // The lookup sends one address and one profile name, so at most one user and one
            // profile are expected. SingleOrDefault throws if the server returns more than one of
            // either, and null comes back when nothing matched.
            return profiles.Values.SingleOrDefault()?.SingleOrDefault();
        }

        /// <summary>
        /// Gets the profiles associated with a given tsId.
        /// </summary>
        /// <param name="obsaDexId">Used to specify the owner of the profiles.</param>
        /// <param name="profileNames">Used to select profiles by name; defaults to empty (wildcard).</param>
        /// <param name="keys">Used to select profile values by key name; defaults to empty (wildcard)</param>
        /// <returns>Gets the dictionary of profile names to profiles associated with GUID obsaDexId.</returns>
        public async Task<Dictionary<string, UserProfile>> GetProfilesAsync(string obsaDexId,IEnumerable<string> profileNames = null,IEnumerable<string> keys = null)
        {
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", nameof(obsaDexId));
            }
         
            IRestRequest request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };
       
            request.AddUrlSegment("ObsaDexId", obsaDexId);
            AddQueryParameter("profiles", profileNames, request);
            AddQueryParameter("keys", keys, request);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK);

            Dictionary<string, List<UserProfile>> userProfiles = ParseProfileQueryResponse(response);

            // Unlike GetProfileAsync, this comparison is case-sensitive. The response must then
            // hold exactly one user, or Single throws.
            if (obsaDexId == "me")
            {
                obsaDexId = userProfiles.Keys.Single();
            }

            if (!userProfiles.ContainsKey(obsaDexId))
            {
                throw new ProfileNotFoundException(
                    $"No profile found for obsaDexId {obsaDexId}");
            }

            // ToDictionary throws ArgumentException if two profiles share a name.
            return userProfiles[obsaDexId].ToDictionary(p => p.ProfileName, p => p);
        }

        /// <summary>
        /// Null and empty are treated alike: no query parameter is added, so the server applies no
        /// filter. Values are comma-joined, for example ["a","b"] becomes "a,b".
        /// </summary>
        private static void AddQueryParameter(string queryParam, IEnumerable<string> values, IRestRequest request)
        {
            if (values == null)
            {
                values = new List<string>();
            }

            var valuesList = values.ToList();

            if (valuesList.Any())
            {
                request.AddParameter(queryParam, string.Join(",", valuesList));
            }
        }

        /// <summary>
        /// Gets a list of user profiles associated with the given ObsaDexIds.  
        /// </summary>
        /// <param name="obsaDexIds">List of obsaDexIds that should get looked up.</param>
        /// <param name="profileNames">The names of the profiles to get for all users specified by the lookup</param>
        /// <param name="keys">The keys in the profile to get.</param>
        /// <exception cref="ProfileApiException">Raised when the server returns an unsuccessful response</exception>
        /// <returns></returns>
        public async Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null)
        {
            IRestRequest request = GetRequestForProfilesByObsaDexIds(obsaDexIds, profileNames, keys);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            // 206 PartialContent is accepted, so the result may lack entries for some requested
            // IDs; callers must not assume every ID is a key.
            HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);

            return ParseProfileQueryResponse(response);
        }

        private static IRestRequest GetRequestForProfilesByObsaDexIds(IEnumerable<string> obsaDexIds,
            IEnumerable<string> profileNames, IEnumerable<string> keys)
        {
            var keysList = keys?.ToList();
            var profileNamesList = profileNames?.ToList();
            var obsaDexIdList = obsaDexIds?.ToList();

            // Both null and empty lists are rejected before any request is built. The lists are
            // materialized once so each lazy sequence is enumerated only once.
            if (obsaDexIdList == null || !obsaDexIdList.Any())
            {
                throw new ArgumentException("must specify at least one obsaDexId to look up", nameof(obsaDexIds));
            }

            IRestRequest request = new RestRequest
            {
                Resource = "profiles",
                Method = Method.POST,
                RequestFormat = DataFormat.Json,
            };

            // IDs are sent as one comma-joined string rather than a JSON array, for example
            // ["x","y"] becomes "x,y".
            Dictionary<string, object> requestBody = new Dictionary<string, object>
            {
                ["obsaDexIds"] = string.Join(",", obsaDexIdList)
            };

            // Omitting "profiles" and "keys" when they are empty leaves the server unfiltered on
            // those fields.
            if (profileNamesList != null && profileNamesList.Any())
            {
                requestBody["profiles"] = string.Join(",", profileNamesList);
            }

            if (keysList != null && keysList.Any())
            {
                requestBody["keys"] = string.Join(",", keysList);
            }

            request.AddBody(requestBody);

            return request;
        }

        /// <summary>
        /// Gets a list of user profiles associated with the given email addresses.
        /// </summary>
        /// <param name="emailAddresses">List of emailAddresses that should get looked up.</param>
        /// <param name="profileNames">The names of the profiles to get for all users specified by the lookup</param>
        /// <param name="keys">The keys in the profile to get.</param>
        /// <exception cref="ProfileApiException">Raised when the server returns an unsuccessful response</exception>
        /// <returns></returns>
        public async Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null)
        {
            IRestRequest request = GetRequestForProfilesByEmailAddress(emailAddresses, profileNames, keys);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            // 206 is accepted here too, so addresses with no match may simply be absent from the
            // result.
            HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);

            return ParseProfileQueryResponse(response);
        }

        private static IRestRequest GetRequestForProfilesByEmailAddress(IEnumerable<string> emailAddresses,
            IEnumerable<string> profileNames, IEnumerable<string> keys)
        {
            var keysList = keys?.ToList();
            var profileNamesList = profileNames?.ToList();
            var emailAddressList = emailAddresses?.ToList();

            if (emailAddressList == null || !emailAddressList.Any())
            {
                throw new ArgumentException("must specify at least one emailAddress to look up", nameof(emailAddresses));
            }

            IRestRequest request = new RestRequest
            {
                Resource = "profiles",
                Method = Method.POST,
                RequestFormat = DataFormat.Json,
            };

            // This body differs from the ID lookup only in its key, "emailAddresses" instead of
            // "obsaDexIds", and both post to the same "profiles" resource.
            Dictionary<string, object> requestBody = new Dictionary<string, object>
            {
                ["emailAddresses"] = string.Join(",", emailAddressList),
            };

            if (profileNamesList != null && profileNamesList.Any())
            {
                requestBody["profiles"] = string.Join(",", profileNamesList);
            }

            if (keysList != null && keysList.Any())
            {
                requestBody["keys"] = string.Join(",", keysList);
            }

            request.AddBody(requestBody);

            return request;
        }

        /// <summary>
        /// This accepts either a JSON array of users or a single user object. The fallback parse
        /// runs only when the content is not an array; if it is not an object either,
        /// JsonReaderException propagates. The result maps each obsaDexId to that user's profiles.
        /// </summary>
        private static Dictionary<string, List<UserProfile>> ParseProfileQueryResponse(IRestResponse response)
        {
            JArray profilesJson;
            try
            {
                // JArray.Parse throws JsonReaderException when the top-level token is an object,
                // which is what sends a single-object response to the fallback.
                profilesJson = JArray.Parse(response.Content());
            }
            catch (JsonReaderException)
            {
                profilesJson = new JArray
                {
                    JObject.Parse(response.Content())
                };
            }

            Dictionary<string, List<UserProfile>> userProfiles = new Dictionary<string, List<UserProfile>>();

            foreach (var item in profilesJson)
            {
                // Each element must be an object with a obsaDexId, or the cast or lookup throws.
                JObject user = (JObject) item;
                string obsaDexId = user["obsaDexId"].Value<string>();
                // A repeated obsaDexId replaces the earlier list, so only the last occurrence of
                // a user is kept.
                userProfiles[obsaDexId] = new List<UserProfile>();
                
                // Every other property is an item key whose value is an array of {profile, value}
                // entries. This pivots key-to-profiles into profile-to-keys; for example
                // "displayName":[{profile:"default",value:"A"}] becomes the default profile with
                // displayName "A".
                foreach (var element in user)
                {
                    string itemName = element.Key;
                    if (itemName == "obsaDexId")
                    {
                        continue;
                    }

                    foreach (JObject arrayItem in element.Value)
                    {
                        string profileName = arrayItem["profile"].Value<string>();
                        var itemValue = AsProfileItem(arrayItem["value"]);

                        UserProfile userProfile = userProfiles[obsaDexId].SingleOrDefault(p => p.ProfileName == profileName);
                        if (userProfile == null)
                        {
                            userProfile = new UserProfile(obsaDexId, profileName);
                            userProfiles[obsaDexId].Add(userProfile);
                        }

                        // Data.Add throws if the same key appears twice for one profile.
                        userProfile.Data.Add(itemName, itemValue);
                    }
                }
            }

            return userProfiles;
        }

        /// <summary>
        /// Updates (or Inserts if one doesn't exist) the user profile to include the information in the <see cref="UserProfile"/>
        /// </summary>
        /// <param name="userProfile">Profile information</param>
        /// <returns>Task that will complete upon successful update or insert</returns>
        public async Task UpsertProfileAsync(UserProfile userProfile)
        {
            IRestRequest request =
                new RestRequest
                {
                    Resource = "profiles/{ObsaDexId}/{ProfileName}",
                    Method = Method.PATCH,
                    RequestFormat = DataFormat.Json,
                };
 
            request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
            request.AddUrlSegment("ProfileName", userProfile.ProfileName);
            AddBodyParameter(request, userProfile);

            IRestResponse response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);
            // Both 200 and 204 count as success, since the server may or may not return a body for
            // a PATCH.
            HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Deletes the given user profile.
        /// </summary>
        /// <param name="userProfile">The UserProfile.  Must be valid - including ObsaDexId</param>
        /// <returns><code>true if there is profile was deleted</code></returns>
        public Task<bool> DeleteProfileAsync(UserProfile userProfile)
        {
            return DeleteProfileAsync(userProfile.ObsaDexId, userProfile.ProfileName);
        }

        /// <summary>
        /// If a profile by the provided obsaDexId and ProfileName exists, it will be removed.
        /// </summary>
        /// <param name="obsaDexId">A obsaDexId for a user profile</param>
        /// <param name="profileName"></param>
        /// <returns>A confirmation of deletion: (<code>true</code> indicates a successful delete,
        ///                                       <code>false</code> means the server didn't find a profile with the provided userId and profileName and didn't perform a delete)
        /// </returns>
        public async Task<bool> DeleteProfileAsync(string obsaDexId, string profileName)
        {
            IRestRequest request =
                new RestRequest
                {
                    Resource = "profiles/{ObsaDexId}/{ProfileName}",
                    Method = Method.DELETE,
                    RequestFormat = DataFormat.Json
                };

            request.AddUrlSegment("ObsaDexId", obsaDexId);
            request.AddUrlSegment("ProfileName", profileName);

            var response = await _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ConfigureAwait(false);

            // A 404 from the server is turned into a false result instead of an exception. Any
            // other failure still throws.
            try
            {
                // Only 204 No Content counts as a successful delete; a 200 would raise
                // ProfileApiException.
                HandleErrorResponses(response, HttpStatusCode.NoContent);
            }
            catch (ProfileNotFoundException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Arrays are kept as compact JSON text marked Array. Anything else is read with
        /// Value&lt;string&gt;(), so numbers and booleans become their string form and null becomes
        /// a null RawValue. An object value throws.
        /// </summary>
        private static ProfileItem AsProfileItem(JToken itemValue)
        {
            string stringItemValue;
            ProfileItemType itemType;
            if (itemValue.Type == JTokenType.Array)
            {
                itemType = ProfileItemType.Array;
                stringItemValue = itemValue.ToString(Formatting.None);
            }
            else
            {
                itemType = ProfileItemType.String;
                stringItemValue = itemValue.Value<string>();
            }
            var profileItem = new ProfileItem(stringItemValue, itemType);
            return profileItem;
        }

        /// <summary>
        /// Known statuses map to specific exceptions before the expected list is checked, so
        /// passing NotFound or Conflict in expected never makes them succeed.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new ProfileNotFoundException(response.ToErrorString());
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Forbidden:
                    throw new ProfileApiException(response.ToErrorString());
                case HttpStatusCode.Conflict:
                    throw new ProfileAlreadyExistsException(response.ToErrorString());
            }

            if (!expected.Contains(response.StatusCode))
            {
                throw new ProfileApiException(response.ToErrorString());
            }
        }

        private void AddBodyParameter(IRestRequest request, UserProfile userProfile)
        {
            // The serialized data is sent as the body itself so array items go out as real JSON
            // arrays, not as strings of JSON.
            request.AddParameter("application/json", userProfile.DataAsJson(), ParameterType.RequestBody);
        }
    }


    /// <summary>
    /// Wraps profile api error responses
    /// </summary>
    public class ProfileApiException : Exception
    {
        /// <summary>
        /// Creates a new instance of ProfileApiException
        /// </summary>
        public ProfileApiException()
        {
        }

        /// <summary>
        /// Creates a new instance of ProfileApiException
        /// </summary>
        /// <param name="message"></param>
        public ProfileApiException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of ProfileApiException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public ProfileApiException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
