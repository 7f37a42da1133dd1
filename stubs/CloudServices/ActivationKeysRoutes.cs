// Stand-in for the activation-key (licence) service, /v/1/key (ActivationKeyApi), which ALWAYS refuses: no key is ever accepted.
namespace CloudServices
{
    public static class ActivationKeysRoutes
    {
        public static void MapActivationKeys(this WebApplication app, Store store)
        {
            IResult Refuse(HttpContext context, int status, object body = null) =>
                store.Bearer(context) == null ? Results.Unauthorized() : Results.Json(body ?? new { }, statusCode: status);

            // Adding a key, or asking about one: 406, the key is not acceptable.
            app.MapMethods("/v/1/key/{obsaDexId}/{key}", new[] { "POST", "GET" }, (HttpContext context) =>
                Refuse(context, StatusCodes.Status406NotAcceptable, new { code = "key_not_acceptable" }));

            // A user's keys: always none.
            app.MapGet("/v/1/key/{obsaDexId}", (HttpContext context) => Refuse(context, StatusCodes.Status200OK));

            // Removing a key: there is none to remove.
            app.MapDelete("/v/1/key/{obsaDexId}/{key}", (HttpContext context) =>
                Refuse(context, StatusCodes.Status404NotFound, new { code = "key_not_found" }));
        }
    }
}
