using System.Linq;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   The scope names an access token can be asked for.
    /// </summary>
    public static class ApiScopes
    {
        public const string Public = "public";
        public const string Admin = "admin";

        /// <summary>
        ///   True when the comma-separated scope is not empty and every entry is Public.
        /// </summary>
        public static bool IsClientSafeScope(string scope)
        {
            var scopes = (scope ?? string.Empty).Split(',');
            return !string.IsNullOrEmpty(scope) && scopes.All(s => s == Public);
        }
    }
}
