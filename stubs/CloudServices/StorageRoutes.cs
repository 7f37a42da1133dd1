// Part of the cloud services stand-in: the storage routes under /v6, and the content they serve.
using System.Text.Json.Serialization;

namespace CloudServices
{
    public static class StorageRoutes
    {
        private static readonly HttpClient Http = new();

        public static void MapStorage(this WebApplication app, Store store)
        {
            var files = app.MapGroup("/v6/files").AddEndpointFilter(store.RequireBearer);

            files.MapPost("", async (HttpContext context, NewFileRequest body) =>
            {
                var owner = store.Bearer(context).User.ObsaDexId;
                StoredFile file;
                if (body.FileUrl != null)
                {
                    var response = await Http.GetAsync(body.FileUrl);
                    if (!response.IsSuccessStatusCode)
                        return Store.NotFound(new { code = "file_url_not_found" });
                    var name = string.IsNullOrEmpty(body.FileName)
                        ? Uri.UnescapeDataString(new Uri(body.FileUrl).Segments.Last())
                        : body.FileName;
                    file = Complete(name, owner, await response.Content.ReadAsByteArrayAsync());
                }
                else if (body.DestinationId != null)
                {
                    if (!store.Publishes.TryGetValue(body.PublishId ?? "", out var publish) ||
                        publish.DestinationId != body.DestinationId)
                        return Store.NotFound();
                    file = Complete(publish.Name, owner, publish.Content);
                }
                else if (body.Id != null)
                {
                    if (!store.Files.TryGetValue(body.Id, out var source) || !source.IsComplete)
                        return Store.NotFound();
                    file = Complete(source.FileName, owner, source.Content);
                }
                else
                {
                    if (body.TargetId != null && !store.SharedStorageIds.Contains(body.TargetId))
                        return Store.NotFound(new { code = "shared_storage_id_not_found" });
                    file = new StoredFile { Id = Store.NewId(), FileName = body.FileName, ObsaDexId = owner };
                }
                store.Files[file.Id] = file;
                return Results.Ok(new { fileId = file.Id, fileUri = Store.ContentUrl(context.Request, file) });
            });

            files.MapPost("{id}/{type}", (HttpContext context, string id, string type, NewFileRequest body) =>
            {
                if (!store.Files.ContainsKey(id))
                    return Store.NotFound();
                var file = new StoredFile
                {
                    Id = Store.NewId(), FileName = body.FileName, ObsaDexId = store.Bearer(context).User.ObsaDexId, ParentId = id
                };
                store.Files[file.Id] = file;
                return Results.Ok(new { fileId = file.Id, fileUri = Store.ContentUrl(context.Request, file) });
            });

            files.MapPut("{id}", async (HttpContext context, string id) =>
            {
                if (!store.Files.TryGetValue(id, out var file))
                    return Store.NotFound();
                if (!context.Request.HasFormContentType)
                {
                    var change = await context.Request.ReadFromJsonAsync<ChangeOwnerRequest>(Store.Json);
                    if (!store.Bearer(context).IsAdmin)
                        return Results.StatusCode(StatusCodes.Status403Forbidden);
                    foreach (var owned in store.Files.Values.Where(f => f.Id == id || f.ParentId == id))
                        owned.ObsaDexId = change.NewObsaDexId;
                    return Results.Ok(Metadata(context, file));
                }

                var form = await context.Request.ReadFormAsync();
                foreach (var part in form.Files)
                {
                    var index = part.Name == "chunkData" ? long.Parse(form["chunkIndex"]) : long.Parse(part.Name.Substring("chunkData.".Length));
                    using var bytes = new MemoryStream();
                    await part.CopyToAsync(bytes);
                    file.Chunks[index] = bytes.ToArray();
                }
                return Results.NoContent();
            });

            files.MapPost("{id}/complete", (string id, CompleteRequest body) =>
            {
                if (!store.Files.TryGetValue(id, out var file))
                    return Store.NotFound();
                var missing = body.ExpectedChunks
                    .Where(c => !file.Chunks.TryGetValue(c.Index, out var chunk) || chunk.Length != c.SizeInBytes)
                    .ToList();
                if (missing.Count > 0)
                    return Results.Conflict(new { missingChunks = missing });
                file.Content = body.ExpectedChunks.OrderBy(c => c.Index).SelectMany(c => file.Chunks[c.Index]).ToArray();
                file.Chunks.Clear();
                file.IsComplete = true;
                return Results.StatusCode(StatusCodes.Status201Created);
            });

            files.MapGet("{id}", (HttpContext context, string id) =>
                store.Files.TryGetValue(id, out var file) ? Results.Ok(Metadata(context, file)) : Store.NotFound());

            files.MapPost("{id}/process", (string id) =>
                store.Files.ContainsKey(id) ? Results.Accepted() : Store.NotFound());

            files.MapDelete("{id}", (string id) =>
                store.Files.TryRemove(id, out _) ? Results.Accepted() : Store.NotFound());

            // The file's own name serves its bytes; any other path under it, a thumbnail.
            app.MapMethods("/content/{id}/{**path}", new[] { "GET", "HEAD" }, (HttpContext context, string id, string path) =>
            {
                if (!store.Files.TryGetValue(id, out var file))
                    return Store.NotFound();
                if (path == file.FileName && file.IsComplete)
                {
                    if (HttpMethods.IsGet(context.Request.Method))
                        Interlocked.Increment(ref file.ViewCount);
                    return Results.Bytes(file.Content, "application/octet-stream");
                }
                return file.Thumbnails.TryGetValue(path, out var image) ? Results.Bytes(image, "image/png") : Store.NotFound();
            });
        }

        private static StoredFile Complete(string fileName, string owner, byte[] content) =>
            new() { Id = Store.NewId(), FileName = fileName, ObsaDexId = owner, Content = content, IsComplete = true };

        private static object Metadata(HttpContext context, StoredFile file) => new
        {
            id = file.Id,
            fileName = file.FileName,
            obsaDexId = file.ObsaDexId,
            isComplete = file.IsComplete,
            contentUri = Store.ContentUrl(context.Request, file)
        };

        /// <summary>The four bodies of POST files: new, from a URL, from a publish, a copy.</summary>
        public class NewFileRequest
        {
            public string FileName { get; set; }
            public string TargetId { get; set; }
            public string FileUrl { get; set; }
            [JsonPropertyName("destination_id")] public string DestinationId { get; set; }
            [JsonPropertyName("publish_id")] public string PublishId { get; set; }
            public string Id { get; set; }
        }

        public record ChangeOwnerRequest(string FileId, string NewObsaDexId);

        public record ChunkMetadata(long Index, int SizeInBytes);

        public record CompleteRequest(List<ChunkMetadata> ExpectedChunks);
    }
}
