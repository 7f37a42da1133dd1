// Part of the cloud services stand-in: the in-memory state that the routes share, and the seed.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudServices
{
    public class Store
    {
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        /// <summary>The whole seed; each route reads its own section.</summary>
        public JsonObject Seed { get; private init; }

        public List<User> Users { get; private init; }

        /// <summary>Access token to the session it was issued for.</summary>
        public ConcurrentDictionary<string, Session> Tokens { get; } = new();

        /// <summary>Storage files by id.</summary>
        public ConcurrentDictionary<string, StoredFile> Files { get; } = new();

        /// <summary>Sign-in tokens not yet exchanged.</summary>
        public ConcurrentDictionary<string, SignInGrant> SignInTokens { get; } = new();

        /// <summary>The shared storage ids a new file may target.</summary>
        public List<string> SharedStorageIds { get; private init; }

        /// <summary>Library destinations by id, seeded.</summary>
        public ConcurrentDictionary<string, Destination> Destinations { get; private init; }

        public ConcurrentDictionary<string, Publish> Publishes { get; } = new();

        public ConcurrentDictionary<string, Job> Jobs { get; } = new();

        public static Store Load(string path)
        {
            var seed = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            return new Store
            {
                Seed = seed,
                Users = seed["users"].Deserialize<List<User>>(Json),
                SharedStorageIds = seed["sharedStorageIds"]?.Deserialize<List<string>>(Json) ?? new(),
                Destinations = new((seed["destinations"]?.Deserialize<List<Destination>>(Json) ?? new())
                    .ToDictionary(d => d.Id))
            };
        }

        public User UserById(string obsaDexId) => Users.FirstOrDefault(u => u.ObsaDexId == obsaDexId);

        public User UserByEmail(string email) =>
            Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

        /// <summary>The session of the request's bearer token, or null when it has none or an unknown one.</summary>
        public Session Bearer(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            const string prefix = "Bearer ";
            return header.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) &&
                   Tokens.TryGetValue(header.Substring(prefix.Length).Trim(), out var session)
                ? session
                : null;
        }

        /// <summary>Endpoint filter: 401 when the request has no known bearer token.</summary>
        public async ValueTask<object> RequireBearer(EndpointFilterInvocationContext context, EndpointFilterDelegate next) =>
            Bearer(context.HttpContext) == null ? Results.Unauthorized() : await next(context);

        /// <summary>Where a stored file's bytes are served, on the address the request came to.</summary>
        public static string ContentUrl(HttpRequest request, StoredFile file) =>
            ContentFolder(request, file) + Uri.EscapeDataString(file.FileName);

        /// <summary>The folder of a file's content, where its thumbnails are served too; ends in a slash.</summary>
        public static string ContentFolder(HttpRequest request, StoredFile file) => $"{Address(request)}/content/{file.Id}/";

        /// <summary>The address the request came to, without a trailing slash.</summary>
        public static string Address(HttpRequest request) => $"{request.Scheme}://{request.Host}";

        public static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>A 404 whose body is JSON.</summary>
        public static IResult NotFound(object body = null) => Results.NotFound(body ?? new { });
    }

    public class User
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string ObsaDexId { get; set; }
        public string DisplayName { get; set; }
        public string AuthCode { get; set; }
        public bool Admin { get; set; }
        public Dictionary<string, string> Entitlements { get; set; } = new();
    }

    public record Session(User User, string[] Scopes)
    {
        public bool IsAdmin => Scopes.Contains("admin");
    }

    public class StoredFile
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string ObsaDexId { get; set; }
        public byte[] Content { get; set; } = Array.Empty<byte>();
        public bool IsComplete { get; set; }
        public DateTime UploadDateTime { get; set; } = DateTime.UtcNow;
        public long ViewCount;

        /// <summary>The file a supporting file (thumbnail, xmp, encodedMedia) belongs to.</summary>
        public string ParentId { get; set; }

        /// <summary>Uploaded chunks by index, until the file is completed.</summary>
        public ConcurrentDictionary<long, byte[]> Chunks { get; } = new();
        public ConcurrentDictionary<string, string> Metadata { get; } = new();

        /// <summary>Thumbnails by their path under the file's content folder ("folder/name").</summary>
        public ConcurrentDictionary<string, byte[]> Thumbnails { get; } = new();
    }

    public record SignInGrant(User User);

    public class Destination
    {
        public string Id { get; set; }
        public string ObsaDexId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public List<string> SupportedActions { get; set; } = new();
        public string AuthStandard { get; set; }
    }

    public class Publish
    {
        public string Id { get; set; }
        public string DestinationId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Folder { get; set; }
        public string ContentUrl { get; set; }
        public byte[] Content { get; set; }
    }

    public record Job(string Id, string Status, string PublishId);
}
