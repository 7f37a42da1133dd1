// Part of the cloud services stand-in: the Assets routes, /api/v2 collections and assets (CollectionApi, AssetApi).
namespace CloudServices
{
    public static class AssetsRoutes
    {
        public static void MapAssets(this WebApplication app, Store store)
        {
            var collections = new Dictionary<string, Collection>();
            // Collection name -> its assets, in the order they were made.
            var assets = new Dictionary<string, List<Asset>>();

            var routes = app.MapGroup("/api/v2").AddEndpointFilter(store.RequireBearer);

            routes.MapGet("/collections", () =>
                Locked(collections, () => Results.Json(collections.Values.ToList())));

            routes.MapPost("/collections", (Collection body) =>
                Locked(collections, () =>
                {
                    if (!collections.TryAdd(body.Name, body))
                    {
                        return Results.Conflict(new { code = "collection_exists" });
                    }

                    assets[body.Name] = new List<Asset>();
                    return Results.Json(body);
                }));

            routes.MapDelete("/collections/{name}", (string name) =>
                Locked(collections, () =>
                {
                    if (!collections.Remove(name))
                    {
                        return Store.NotFound(new { code = "collection_not_found" });
                    }

                    assets.Remove(name);
                    return Results.Ok();
                }));

            routes.MapPost("/assets", (Asset body) =>
                Locked(collections, () =>
                {
                    if (body.CollectionName == null || !assets.TryGetValue(body.CollectionName, out var inCollection))
                    {
                        return Store.NotFound(new { code = "collection_not_found" });
                    }

                    if (inCollection.Any(a => a.Name == body.Name))
                    {
                        return Results.Conflict(new { code = "asset_exists" });
                    }

                    body.Key = Store.NewId();
                    inCollection.Add(body);
                    return Results.Json(body);
                }));

            // filter=Prop1,Prop2/Value keeps the assets where any listed field equals Value.
            routes.MapGet("/assets/{collection}", (string collection, string filter) =>
                Locked(collections, () =>
                {
                    if (!assets.TryGetValue(collection, out var inCollection))
                    {
                        return Store.NotFound(new { code = "collection_not_found" });
                    }

                    IEnumerable<Asset> result = inCollection;
                    if (!string.IsNullOrEmpty(filter))
                    {
                        var slash = filter.IndexOf('/');
                        var fields = (slash < 0 ? filter : filter.Substring(0, slash)).Split(',');
                        var value = slash < 0 ? "" : filter.Substring(slash + 1);
                        result = result.Where(a => fields.Any(f => Field(a, f) == value));
                    }

                    return Results.Json(result.ToList());
                }));

            routes.MapGet("/assets/{collection}/{key}", (string collection, string key) =>
                Locked(collections, () =>
                {
                    var asset = assets.GetValueOrDefault(collection)?.FirstOrDefault(a => a.Key == key);
                    return asset == null ? Store.NotFound(new { code = "asset_not_found" }) : Results.Json(asset);
                }));

            routes.MapDelete("/assets/{collection}/{key}", (string collection, string key) =>
                Locked(collections, () =>
                    assets.GetValueOrDefault(collection)?.RemoveAll(a => a.Key == key) > 0
                        ? Results.Ok()
                        : Store.NotFound(new { code = "asset_not_found" })));
        }

        /// <summary>Runs the action one request at a time.</summary>
        private static IResult Locked(object gate, Func<IResult> action)
        {
            lock (gate)
            {
                return action();
            }
        }

        private static string Field(Asset asset, string name) => name.ToLowerInvariant() switch
        {
            "key" => asset.Key,
            "collectionname" => asset.CollectionName,
            "name" => asset.Name,
            "content" => asset.Content,
            _ => null
        };

        public class Collection
        {
            public string Name { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
        }

        public class Asset
        {
            public string Key { get; set; }
            public string CollectionName { get; set; }
            public string Name { get; set; }
            public string Content { get; set; }
        }
    }
}
