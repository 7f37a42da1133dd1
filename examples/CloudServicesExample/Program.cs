// Example: signs in with a password, uploads one file, and prints where it is stored.
using System;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace CloudServicesExample
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Exactly four arguments are required; any other count prints the usage line and exits
            // with 2.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: CloudServicesExample <address> <email> <password> <file>");
                return 2;
            }
            var (address, email, password, path) = (args[0], args[1], args[2], args[3]);

            // The same address serves as the base for the token service and, further down, for
            // storage and metadata.
            var signIn = new ResourceOwnerPasswordCredentialAccessTokenProvider(
                new AccessTokenRequestConfig { StsBaseUrl = address, ClientId = "cloud-services-example" }, email, password);
            // The file is read through FileWrap, so the path is on the local disk. The whole
            // upload and its completion happen in this one call.
            var file = await new StorageClientFactory(address).Create(signIn).UploadAndCompleteAsync(path, new FileWrap());
            // The metadata call uses the same token provider, so it is sent as the same signed-in
            // user.
            var metadata = await new FileMetadataApi(signIn, new Uri(address)).GetAsync(file.Id);

            Console.WriteLine($"File id: {file.Id}");
            Console.WriteLine($"Content URL: {file.ContentUrl}");
            Console.WriteLine($"Ready: {metadata.IsReady}");
            return 0;
        }
    }
}
