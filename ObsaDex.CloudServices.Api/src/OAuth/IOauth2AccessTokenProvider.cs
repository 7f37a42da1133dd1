using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Gives the access token that authenticates a user's service calls.
    /// </summary>
    public interface IOauth2AccessTokenProvider
    {
        Task<ObsaDexAccessToken> GetAccessTokenAsync();
    }
}
