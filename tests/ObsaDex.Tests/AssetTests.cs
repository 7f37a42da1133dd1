/*
 * Drives the asset service's collection and asset APIs against the shared cloud services;
 * AssetApiFactory builds both from the fixture's config. One test creates a collection, adds
 * assets, reads, filters and deletes them, then deletes the collection. The other checks the
 * refusals for upper-case names, duplicate assets and a deleted asset's key. Each test creates its
 * own differently named collection, so the two do not collide on the shared server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.AssetService;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models.AssetService;
using Xunit;

namespace ObsaDex.Tests
{
    [Collection(CloudServicesCollection.Name)]
    public class AssetTests
    {
        private readonly AssetApiFactory _factory;
        private readonly CloudServicesFixture _fixture;

        public AssetTests(CloudServicesFixture fixture)
        {
            _fixture = fixture;
            // One factory serves both tests, and each test passes its own sign-in to get its APIs.
            _factory = new AssetApiFactory(fixture.ApiConfig);
        }

        [Fact]
        public async Task CollectionAndAssetsAreCreatedFilteredAndDeleted()
        {
            var signIn = _fixture.SignIn();
            var collections = _factory.CreateCollectionApi(signIn);
            var assets = _factory.CreateAssetApi(signIn);
            await collections.CreateCollectionAsync(new CreateCollectionRequest { Name = "captions", Title = "Captions", Description = "Caption styles" });

            var bold = await assets.CreateAssetAsync(new CreateAssetRequest { CollectionName = "captions", Name = "bold", Content = "{\"weight\":700}" });
            // This asset's content is the word bold, so a filter that includes Content matches it
            // and a Name-only filter does not.
            await assets.CreateAssetAsync(new CreateAssetRequest { CollectionName = "captions", Name = "plain", Content = "bold" });
            var read = await assets.GetAssetAsync("captions", bold.Key);
            // A filter is field names, comma separated, then a slash and the value. Name/bold
            // matches only the asset named bold, while Name,Content/bold also matches plain
            // through its content.
            var byName = await assets.GetAssetsInCollectionAsync("captions", "Name/bold");
            var byNameOrContent = await assets.GetAssetsInCollectionAsync("captions", "Name,Content/bold");
            await assets.DeleteAssetAsync("captions", bold.Key);

            Assert.Contains(await collections.GetAllCollectionsAsync(), c => c.Name == "captions" && c.Title == "Captions");
            Assert.Equal("{\"weight\":700}", read.Content);
            Assert.Equal(bold.Key, byName.Single().Key);
            // Results are expected in creation order: bold, then plain.
            Assert.Equal(new[] { "bold", "plain" }, byNameOrContent.Select(a => a.Name));
            // After bold is deleted, an unfiltered listing holds only plain.
            Assert.Equal("plain", (await assets.GetAssetsInCollectionAsync("captions")).Single().Name);
            await collections.DeleteCollectionAsync("captions");
            Assert.DoesNotContain(await collections.GetAllCollectionsAsync(), c => c.Name == "captions");
        }

        [Fact]
        public async Task UpperCaseNamesDuplicatesAndDeletedAssetsAreRefused()
        {
            var signIn = _fixture.SignIn();
            var assets = _factory.CreateAssetApi(signIn);
            await _factory.CreateCollectionApi(signIn).CreateCollectionAsync(new CreateCollectionRequest { Name = "intros", Title = "Intros", Description = "Intro clips" });
            var request = new CreateAssetRequest { CollectionName = "intros", Name = "fade", Content = "fade-in" };
            var fade = await assets.CreateAssetAsync(request);
            await assets.DeleteAssetAsync("intros", fade.Key);
            // Creating the same request again after the delete is expected to succeed, so a
            // deleted name can be reused.
            await assets.CreateAssetAsync(request);

            // These calls pass a null sign-in, and upper-case collection names are still expected
            // to raise ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => _factory.CreateCollectionApi(null).CreateCollectionAsync(
                new CreateCollectionRequest { Name = "Intros", Title = "t", Description = "d" }));
            await Assert.ThrowsAsync<ArgumentException>(() => _factory.CreateAssetApi(null).CreateAssetAsync(
                new CreateAssetRequest { CollectionName = "Intros", Name = "n", Content = "c" }));
            await Assert.ThrowsAsync<ResourceAlreadyExistsException>(() => assets.CreateAssetAsync(request));
            // The first asset's key stays unreadable even though an asset with the same name was
            // created again, which shows the recreated asset received a new key.
            await Assert.ThrowsAsync<ResourceDoesNotExistException>(() => assets.GetAssetAsync("intros", fade.Key));
        }
    }
}
