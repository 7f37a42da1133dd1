// Stand-in for the activation-key (licence) service, /v/1/key (ActivationKeyApi), which ALWAYS refuses: no key is ever accepted.
namespace CloudServices
{
    public static class ActivationKeysRoutes
    {
        public static void MapActivationKeys(this WebApplication app, Store store)
        {
            var keys = app.MapGroup("/v/1/key").AddEndpointFilter(store.RequireBearer);

            IResult Refuse(int status, object body = null) => Results.Json(body ?? new { }, statusCode: status);

            // Adding a key, or asking about one: 406, the key is not acceptable.
            keys.MapMethods("{obsaDexId}/{key}", new[] { "POST", "GET" }, () =>
                Refuse(StatusCodes.Status406NotAcceptable, new { code = "key_not_acceptable" }));

            // A user's keys: always none.
            keys.MapGet("{obsaDexId}", () => Refuse(StatusCodes.Status200OK));

            // Removing a key: there is none to remove.
            keys.MapDelete("{obsaDexId}/{key}", () =>
                Refuse(StatusCodes.Status404NotFound, new { code = "key_not_found" }));
        }
    }
}
