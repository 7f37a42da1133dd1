using System.Linq;
using System.Threading.Tasks;
using CloudServices;
using Microsoft.AspNetCore.Builder;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Starts the services' replacement in-process, once for every test that joins the collection.</summary>
    public class CloudServicesFixture : IAsyncLifetime
    {
        public const string AdaEmail = "ada@example.com";
        public const string AdaPassword = "ada-password";
        public const string BobEmail = "bob@example.com";
        public const string BobPassword = "bob-password";

        private WebApplication _app;

        /// <summary>The one address that serves every route, without a trailing slash.</summary>
        public string Address { get; private set; }

        public ApiConfig ApiConfig => new ApiConfig { BaseUrl = Address };

        public async Task InitializeAsync()
        {
            _app = CloudServicesApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await _app.StartAsync();
            Address = _app.Urls.First().TrimEnd('/');
            ApiUrls.StorageBaseUrl = Address;
        }

        public async Task DisposeAsync() => await _app.DisposeAsync();

        public AccessTokenRequestConfig TokenConfig(params string[] scopes) =>
            new AccessTokenRequestConfig { StsBaseUrl = Address, ClientId = "tests", Scopes = scopes };

        /// <summary>A password-flow provider for a seeded user, the way a caller signs in.</summary>
        public IOauth2AccessTokenProvider SignIn(string email = AdaEmail, string password = AdaPassword,
                                                 params string[] scopes) =>
            new ResourceOwnerPasswordCredentialAccessTokenProvider(TokenConfig(scopes), email, password);
    }

    [CollectionDefinition(Name)]
    public class CloudServicesCollection : ICollectionFixture<CloudServicesFixture>
    {
        public const string Name = "CloudServices";
    }
}
