// Part of the cloud services stand-in: the file metadata routes under /api/v5.
using System.Xml;
using System.Xml.Linq;

namespace CloudServices
{
    public static class MetadataRoutes
    {
        private static readonly XNamespace Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";

        public static void MapMetadata(this WebApplication app, Store store)
        {
            var metadata = app.MapGroup("/api/v5").AddEndpointFilter(store.RequireBearer);

            metadata.MapGet("{id}", (HttpContext context, string id) =>
                store.Files.TryGetValue(id, out var file) ? Results.Ok(Response(context, file)) : Store.NotFound());

            metadata.MapPost("batchQuery", async (HttpContext context) =>
            {
                var ids = (await context.Request.ReadFormAsync())["ids"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries);
                return Results.Ok(ids.Select(id => store.Files.TryGetValue(id, out var file)
                    ? new { result = Response(context, file), statusCode = "Ok" }
                    : new { result = (object)null, statusCode = "NotFound" }));
            });

            metadata.MapPut("{id}/metadata", (string id, List<Entry> entries) =>
            {
                if (!store.Files.TryGetValue(id, out var file))
                    return Store.NotFound();
                foreach (var entry in entries)
                    file.Metadata[entry.Name] = entry.Value;
                return Results.Ok();
            });

            metadata.MapPut("{id}/xmp", (string id, XmpRequest body) =>
            {
                if (!store.Files.TryGetValue(id, out var file) || !store.Files.TryGetValue(body.Id ?? "", out var xmp))
                    return Store.NotFound();
                XDocument document;
                try
                {
                    document = XDocument.Load(new MemoryStream(xmp.Content));
                }
                catch (XmlException)
                {
                    return Results.UnprocessableEntity(new { code = "xmp_not_xml" });
                }
                foreach (var element in document.Descendants(Rdf + "Description").Elements())
                    file.Metadata[element.Name.LocalName] = element.Value;
                return Results.NoContent();
            });
        }

        private static object Response(HttpContext context, StoredFile file) => new
        {
            id = file.Id,
            isReady = file.IsComplete,
            uploadDateTime = file.UploadDateTime,
            viewCount = file.ViewCount,
            contentUrl = Store.ContentUrl(context.Request, file),
            metadata = file.Metadata.Select(m => new Entry(m.Key, m.Value)),
            thumbnails = file.Thumbnails.Keys.Select(path => new
            {
                url = Store.ContentFolder(context.Request, file) + path,
                fileId = file.Id,
                folder = Path.GetDirectoryName(path),
                fileName = Path.GetFileName(path)
            })
        };

        public record Entry(string Name, string Value);

        public record XmpRequest(string Id);
    }
}
