// Stand-in for the sign-in service (STS), not rebuilt: issues tokens for the seeded users.
using System.Security.Cryptography;

namespace CloudServices
{
    public static class StsRoutes
    {
        public static void MapSts(this WebApplication app, Store store)
        {
            app.MapPost("/OAuth/2/31-V2/Token", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                var user = form["grant_type"].ToString() switch
                {
                    "password" => store.UserByEmail(form["username"]) is { } known && known.Password == form["password"]
                        ? known
                        : null,
                    "authorization_code" => store.Users.FirstOrDefault(u => u.AuthCode != null && u.AuthCode == form["code"]),
                    "signin_token" => store.SignInTokens.TryRemove(form["signin_token"].ToString(), out var grant)
                        ? grant.User
                        : null,
                    _ => null
                };
                if (user == null)
                    return Results.BadRequest(new { error = "invalid_grant" });

                var scope = string.IsNullOrEmpty(form["scope"]) ? "public" : form["scope"].ToString();
                var scopes = scope.Split(',');
                if (scopes.Any(s => s != "public" && !(s == "admin" && user.Admin)))
                    return Results.BadRequest(new { error = "invalid_scope" });

                var accessToken = NewToken();
                store.Tokens[accessToken] = new Session(user, scopes);
                return Results.Ok(new
                {
                    access_token = accessToken,
                    token_type = "bearer",
                    expires_in = 3600,
                    refresh_token = NewToken(),
                    scope,
                    obsadex_id = user.ObsaDexId,
                    display_name = user.DisplayName,
                    email = user.Email,
                    is_activated = true
                });
            });

            app.MapPost("/OAuth/2/31-V2/SignInToken", (HttpContext context) =>
            {
                var token = NewToken();
                store.SignInTokens[token] = new SignInGrant(store.Bearer(context).User);
                return Results.Created((string)null, new { signInToken = token, expiresIn = 300 });
            }).AddEndpointFilter(store.RequireBearer);
        }

        private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    }
}
