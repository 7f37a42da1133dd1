/*
 * Parses the JSON body of a token response into the access token model, reading each snake_case
 * field by name.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public static class ObsaDexAccessTokenHelper
    {
        /// <summary>
        ///   Reads the STS token body; CreationTime is the time of parsing.
        /// </summary>
        public static ObsaDexAccessToken ConvertFromStsTokenResponseBody(string responseBody)
        {
            var body = JObject.Parse(responseBody);
            // A missing field gives null for strings, 0 for expires_in and false for is_activated.
            // For example, a body with only access_token and expires_in 3600 yields ExpiresIn 3600
            // and a null RefreshToken. A body that is not a JSON object makes JObject.Parse throw.
            return new ObsaDexAccessToken
                {
                    AccessToken = (string)body["access_token"],
                    TokenType = (string)body["token_type"],
                    ExpiresIn = (int?)body["expires_in"] ?? 0,
                    RefreshToken = (string)body["refresh_token"],
                    Scope = (string)body["scope"],
                    ObsadexId = (string)body["obsadex_id"],
                    DisplayName = (string)body["display_name"],
                    EmailAddress = (string)body["email"],
                    IsActivated = (bool?)body["is_activated"] ?? false,
                    CreationTime = DateTime.UtcNow
                };
        }
    }
}
