/*
 * Holds the OAuth path prefix that token and sign-in request URLs start with.
 */
namespace ObsaDex.CloudServices.Api.OAuth
{
    internal static class OAuthConstants
    {
        public static readonly string OAuthVersionPath = "/OAuth/2/31-V2/";
    }
}
