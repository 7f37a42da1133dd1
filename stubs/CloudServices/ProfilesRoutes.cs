// Part of the cloud services stand-in: the Profiles routes, /api/v1/profiles (ProfileApi).
using System.Text.Json.Nodes;

namespace CloudServices
{
    public static class ProfilesRoutes
    {
        public static void MapProfiles(this WebApplication app, Store store)
        {
            // obsaDexId -> profile name -> the profile's items; a seeded user's default profile
            // holds its email and display name.
            var profiles = new Dictionary<string, Dictionary<string, JsonObject>>();
            foreach (var user in store.Users)
            {
                profiles[user.ObsaDexId] = new Dictionary<string, JsonObject>
                {
                    ["default"] = new JsonObject { ["_email"] = user.Email, ["displayName"] = user.DisplayName }
                };
            }

            var routes = app.MapGroup("/api/v1/profiles").AddEndpointFilter(store.RequireBearer);

            routes.MapPost("/{id}/{name}", (HttpContext context, string id, string name, JsonObject body) =>
                WithUser(store, context, id, userId =>
                {
                    lock (profiles)
                    {
                        if (profiles[userId].ContainsKey(name))
                        {
                            return Results.Conflict(new { code = "profile_exists" });
                        }

                        profiles[userId][name] = body ?? new JsonObject();
                        return Results.StatusCode(StatusCodes.Status201Created);
                    }
                }));

            routes.MapGet("/{id}/{name}", (HttpContext context, string id, string name) =>
                WithUser(store, context, id, userId =>
                {
                    lock (profiles)
                    {
                        if (!profiles[userId].TryGetValue(name, out var profile))
                        {
                            return Store.NotFound(new { code = "profile_not_found" });
                        }

                        var result = profile.DeepClone().AsObject();
                        result["obsaDexId"] = userId;
                        return Results.Json(result);
                    }
                }));

            routes.MapGet("/{id}", (HttpContext context, string id) =>
                WithUser(store, context, id, userId =>
                {
                    var query = context.Request.Query;
                    lock (profiles)
                    {
                        return Results.Json(new JsonArray(UserObject(profiles, userId, query["profiles"], query["keys"])));
                    }
                }));

            routes.MapPost("/", (Lookup body) =>
            {
                var users = body.ObsaDexIds != null
                    ? Split(body.ObsaDexIds).Select(store.UserById).ToList()
                    : Split(body.EmailAddresses).Select(store.UserByEmail).ToList();
                var found = users.Where(u => u != null).ToList();
                lock (profiles)
                {
                    var result = new JsonArray(found.Select(u => (JsonNode)UserObject(profiles, u.ObsaDexId, body.Profiles, body.Keys)).ToArray());
                    return Results.Json(result, statusCode: found.Count < users.Count
                        ? StatusCodes.Status206PartialContent
                        : StatusCodes.Status200OK);
                }
            });

            routes.MapPatch("/{id}/{name}", (HttpContext context, string id, string name, JsonObject body) =>
                WithUser(store, context, id, userId =>
                {
                    lock (profiles)
                    {
                        if (!profiles[userId].TryGetValue(name, out var profile))
                        {
                            profiles[userId][name] = profile = new JsonObject();
                        }

                        foreach (var item in body ?? new JsonObject())
                        {
                            profile[item.Key] = item.Value?.DeepClone();
                        }

                        return Results.NoContent();
                    }
                }));

            routes.MapDelete("/{id}/{name}", (HttpContext context, string id, string name) =>
                WithUser(store, context, id, userId =>
                {
                    lock (profiles)
                    {
                        return profiles[userId].Remove(name)
                            ? Results.NoContent()
                            : Store.NotFound(new { code = "profile_not_found" });
                    }
                }));
        }

        /// <summary>Runs the action for the user the path names (`me` is the bearer's), or answers 404.</summary>
        private static IResult WithUser(Store store, HttpContext context, string id, Func<string, IResult> action)
        {
            var user = string.Equals(id, "me", StringComparison.OrdinalIgnoreCase) ? store.Bearer(context).User : store.UserById(id);
            return user == null ? Store.NotFound(new { code = "user_not_found" }) : action(user.ObsaDexId);
        }

        /// <summary>One user of a look-up: each key an array of {profile, value}, filtered by profile and key names.</summary>
        private static JsonObject UserObject(Dictionary<string, Dictionary<string, JsonObject>> profiles, string userId,
                                             string profileNames, string keys)
        {
            var wantedProfiles = Split(profileNames);
            var wantedKeys = Split(keys);
            var user = new JsonObject { ["obsaDexId"] = userId };
            foreach (var (profileName, profile) in profiles[userId])
            {
                if (wantedProfiles.Length > 0 && !wantedProfiles.Contains(profileName))
                {
                    continue;
                }

                foreach (var item in profile.Where(i => wantedKeys.Length == 0 || wantedKeys.Contains(i.Key)))
                {
                    if (user[item.Key] is not JsonArray values)
                    {
                        user[item.Key] = values = new JsonArray();
                    }

                    values.Add(new JsonObject { ["profile"] = profileName, ["value"] = item.Value?.DeepClone() });
                }
            }

            return user;
        }

        private static string[] Split(string commaJoined) =>
            (commaJoined ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        public class Lookup
        {
            public string ObsaDexIds { get; set; }
            public string EmailAddresses { get; set; }
            public string Profiles { get; set; }
            public string Keys { get; set; }
        }
    }
}
