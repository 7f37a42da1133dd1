// Part of the cloud services stand-in: the library routes under /api/v1 (destinations, jobs, publishes).
namespace CloudServices
{
    public static class LibraryRoutes
    {
        public static void MapLibrary(this WebApplication app, Store store)
        {
            var library = app.MapGroup("/api/v1").AddEndpointFilter(store.RequireBearer);

            // The bearer's own destination, or null.
            Destination Own(HttpContext context, string id) =>
                store.Destinations.TryGetValue(id, out var destination) &&
                destination.ObsaDexId == store.Bearer(context).User.ObsaDexId
                    ? destination
                    : null;

            library.MapGet("destinations", (HttpContext context) =>
                store.Destinations.Values.Where(d => d.ObsaDexId == store.Bearer(context).User.ObsaDexId)
                    .OrderBy(d => d.Id)
                    .Select(d => new { d.Id, d.Name, d.Type, d.SupportedActions, d.AuthStandard }));

            library.MapDelete("destinations/{id}", (HttpContext context, string id) =>
                Own(context, id) != null && store.Destinations.TryRemove(id, out _) ? Results.NoContent() : Store.NotFound());

            library.MapPost("destinations/{id}/files", (HttpContext context, string id, PutFileRequest body) =>
            {
                if (Own(context, id) == null || !store.Files.TryGetValue(body.FileId ?? "", out var file) || !file.IsComplete)
                    return Store.NotFound();
                var publish = new Publish
                {
                    Id = Store.NewId(), DestinationId = id, Name = body.Name ?? file.FileName,
                    Type = "File", Folder = body.Folder ?? "", ContentUrl = Store.ContentUrl(context.Request, file),
                    Content = file.Content
                };
                store.Publishes[publish.Id] = publish;
                var job = new Job(Store.NewId(), "Completed", publish.Id);
                store.Jobs[job.Id] = job;
                return Results.Accepted((string)null, new { jobId = job.Id });
            });

            library.MapGet("jobs/{id}", (string id) =>
                store.Jobs.TryGetValue(id, out var job) ? Results.Ok(job) : Store.NotFound());

            library.MapGet("destinations/{id}/publishes", (HttpContext context, string id, string folder, int? skip, int? take) =>
            {
                if (Own(context, id) == null)
                    return Store.NotFound();
                var publishes = store.Publishes.Values
                    .Where(p => p.DestinationId == id && (folder == null || p.Folder == folder))
                    .OrderBy(p => p.Name).ThenBy(p => p.Id).ToList();
                return Results.Ok(new
                {
                    publishes = publishes.Skip(skip ?? 0).Take(take ?? int.MaxValue).Select(Detail),
                    totalCount = publishes.Count
                });
            });

            library.MapGet("destinations/{id}/publishes/{publishId}", (HttpContext context, string id, string publishId) =>
                Own(context, id) != null && store.Publishes.TryGetValue(publishId, out var publish) && publish.DestinationId == id
                    ? Results.Ok(Detail(publish))
                    : Store.NotFound());
        }

        private static object Detail(Publish publish) =>
            new { publish.Id, publish.Name, publish.Type, publish.Folder, publish.ContentUrl };

        public record PutFileRequest(string FileId, string Name, string Folder);
    }
}
