// Part of the cloud services stand-in: the Presentation routes, /api/v1 and /api/v3 (users, media, groups, folders, entitlements, instance).
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;

namespace CloudServices
{
    public static class PresentationRoutes
    {
        public static void MapPresentation(this WebApplication app, Store store)
        {
            // One lock guards all of this service's state.
            var gate = new object();
            var people = store.Users.ToDictionary(u => u.ObsaDexId,
                u => new Person { ObsaDexId = u.ObsaDexId, EmailAddress = u.Email, DisplayName = u.DisplayName });
            var groups = store.Seed["groups"]?.Deserialize<List<Group>>(Store.Json) ?? new();
            var media = new List<Media>();
            var folders = new List<Folder>();

            Person ByEmail(string email) =>
                people.Values.FirstOrDefault(p => string.Equals(p.EmailAddress, email, StringComparison.OrdinalIgnoreCase));

            Folder Root(string obsaDexId)
            {
                var root = folders.FirstOrDefault(f => f.OwnerId == obsaDexId && f.ParentHash == null);
                if (root == null)
                {
                    folders.Add(root = new Folder { Hash = NewHash(), Name = "root", OwnerId = obsaDexId });
                }

                return root;
            }

            object FolderDto(Folder folder) => folder == null ? null : new
            {
                owner = people.GetValueOrDefault(folder.OwnerId),
                parentFolder = FolderDto(folders.FirstOrDefault(f => f.Hash == folder.ParentHash)),
                hash = folder.Hash,
                name = folder.Name,
                subFolderCount = folders.Count(f => f.ParentHash == folder.Hash),
                mediaCount = media.Count(m => m.ParentFolderHash == folder.Hash)
            };

            object MediaDto(Media item) => new
            {
                hash = item.Hash,
                storageFileId = item.StorageFileId,
                title = item.Title,
                privacy = item.Privacy,
                shareDateTime = item.ShareDateTime,
                uploadDateTime = item.UploadDateTime,
                owner = people.GetValueOrDefault(item.OwnerId),
                parentFolder = FolderDto(folders.FirstOrDefault(f => f.Hash == item.ParentFolderHash))
            };

            // take, from (the position to start at) and matchTags=downloadable|notdownloadable, where
            // downloadable means the media's storage file is complete.
            IResult MediaPage(IEnumerable<Media> items, HttpContext context)
            {
                var query = context.Request.Query;
                var matchTags = query["matchTags"].ToString();
                if (matchTags is "downloadable" or "notdownloadable")
                {
                    items = items.Where(m => IsDownloadable(store, m) == (matchTags == "downloadable"));
                }

                return Results.Json(Page(items, context).Select(MediaDto).ToList());
            }

            IResult Locked(HttpContext context, Func<Session, IResult> action)
            {
                lock (gate)
                {
                    return action(store.Bearer(context));
                }
            }

            var api = app.MapGroup("/api").AddEndpointFilter(store.RequireBearer);

            api.MapPost("/v1/user", (HttpContext context, ProvisionRequest body) => Locked(context, _ =>
            {
                Person person;
                var status = StatusCodes.Status200OK;
                if (!string.IsNullOrEmpty(body.ObsaDexId))
                {
                    person = people.GetValueOrDefault(body.ObsaDexId);
                }
                else if (string.IsNullOrWhiteSpace(body.EmailAddress))
                {
                    return Results.BadRequest(new { code = "email_or_id_required" });
                }
                else if ((person = ByEmail(body.EmailAddress)) == null)
                {
                    person = new Person
                    {
                        ObsaDexId = Store.NewId(),
                        EmailAddress = body.EmailAddress,
                        DisplayName = body.DisplayName ?? body.EmailAddress
                    };
                    people[person.ObsaDexId] = person;
                    status = StatusCodes.Status201Created;
                }

                if (person == null)
                {
                    return Store.NotFound(new { code = "user_not_found" });
                }

                person.FirstAccess ??= DateTime.UtcNow;
                return Results.Json(person, statusCode: status);
            }));

            api.MapGet("/v1/user/Profile", (HttpContext context) =>
                Locked(context, session => Results.Json(people[session.User.ObsaDexId])));

            api.MapGet("/v1/user/{id}/ownedvideos", (HttpContext context, string id) => Locked(context, _ =>
                people.ContainsKey(id)
                    ? MediaPage(media.Where(m => m.OwnerId == id), context)
                    : Store.NotFound(new { code = "user_not_found" })));

            api.MapGet("/v1/user/{id}/groups", (HttpContext context, string id) => Locked(context, _ =>
                people.ContainsKey(id)
                    ? Results.Json(Page(groups.Where(g => g.Members.Any(m => m.ObsaDexId == id)), context)
                        .Select(g => new { id = g.Id, name = g.Name }).ToList())
                    : Store.NotFound(new { code = "user_not_found" })));

            api.MapGet("/v1/group/{id}/members", (HttpContext context, string id) => Locked(context, _ =>
            {
                var group = groups.FirstOrDefault(g => g.Id == id);
                return group == null
                    ? Store.NotFound(new { code = "group_not_found" })
                    : Results.Json(group.Members.Select(m => new
                    {
                        obsaDexId = m.ObsaDexId,
                        emailAddress = people[m.ObsaDexId].EmailAddress,
                        displayName = people[m.ObsaDexId].DisplayName,
                        firstAccess = people[m.ObsaDexId].FirstAccess,
                        role = m.Role
                    }).ToList());
            }));

            api.MapPost("/v1/group/{id}/members", (HttpContext context, string id, MemberRequest body) =>
                Locked(context, _ =>
                {
                    var group = groups.FirstOrDefault(g => g.Id == id);
                    var person = ByEmail(body.EmailAddress);
                    if (group == null || person == null)
                    {
                        return Store.NotFound(new { code = group == null ? "group_not_found" : "user_not_found" });
                    }

                    if (group.Members.Any(m => m.ObsaDexId == person.ObsaDexId))
                    {
                        return Results.Conflict(new { code = "user_already_in_group" });
                    }

                    group.Members.Add(new Member { ObsaDexId = person.ObsaDexId, Role = body.Role });
                    return Results.Ok();
                }));

            api.MapGet("/v1/group/{id}/media", (HttpContext context, string id) => Locked(context, _ =>
            {
                var group = groups.FirstOrDefault(g => g.Id == id);
                return group == null
                    ? Store.NotFound(new { code = "group_not_found" })
                    : MediaPage(group.MediaHashes.Select(h => media.First(m => m.Hash == h)), context);
            }));

            api.MapMethods("/v1/group/{id}/videos", new[] { "POST", "DELETE" },
                (HttpContext context, string id, [FromBody] MediaHashRequest body) => Locked(context, _ =>
                {
                    var group = groups.FirstOrDefault(g => g.Id == id);
                    if (group == null)
                    {
                        return Store.NotFound(new { code = "group_not_found" });
                    }

                    if (body?.MediaHash == null || media.All(m => m.Hash != body.MediaHash))
                    {
                        return Results.UnprocessableEntity(new { code = "media_not_found" });
                    }

                    group.MediaHashes.Remove(body.MediaHash);
                    if (HttpMethods.IsPost(context.Request.Method))
                    {
                        group.MediaHashes.Add(body.MediaHash);
                    }

                    return Results.NoContent();
                }));

            api.MapPost("/v1/folder/{parentHash?}", (HttpContext context, string parentHash, FolderRequest body) =>
                Locked(context, session =>
                {
                    var ownerId = body.ObsaDexId ?? session.User.ObsaDexId;
                    if (!people.ContainsKey(ownerId))
                    {
                        return Store.NotFound(new { code = "user_not_found" });
                    }

                    var parent = parentHash == null ? Root(ownerId) : folders.FirstOrDefault(f => f.Hash == parentHash);
                    if (parent == null)
                    {
                        return Store.NotFound(new { code = "folder_not_found" });
                    }

                    var folder = new Folder { Hash = NewHash(), Name = body.Name, OwnerId = ownerId, ParentHash = parent.Hash };
                    folders.Add(folder);
                    return Results.Json(FolderDto(folder), statusCode: StatusCodes.Status201Created);
                }));

            api.MapGet("/v1/folder/root", (HttpContext context, string userId) => Locked(context, session =>
            {
                var ownerId = userId ?? session.User.ObsaDexId;
                return people.ContainsKey(ownerId)
                    ? Results.Json(FolderDto(Root(ownerId)))
                    : Store.NotFound(new { code = "user_not_found" });
            }));

            api.MapGet("/v1/entitlements", (HttpContext context, string items) => Locked(context, session =>
                Results.Json((items ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Distinct().ToDictionary(
                    item => item, item => session.User.Entitlements.GetValueOrDefault(item, "disabled")))));

            app.MapGet("/api/v1/instanceinformation", () => Results.Json(store.Seed["instance"]));

            api.MapPost("/v3/media", (HttpContext context, MediaRequest body) => Locked(context, session =>
            {
                if (body.MediaFileId != null && !store.Files.ContainsKey(body.MediaFileId))
                {
                    return Results.UnprocessableEntity(new { code = "media_file_not_found" });
                }

                var ownerId = session.User.ObsaDexId;
                var item = new Media
                {
                    Hash = NewHash(),
                    OwnerId = ownerId,
                    Title = body.Title,
                    Privacy = body.Privacy,
                    StorageFileId = body.MediaFileId,
                    ParentFolderHash = body.ParentFolderHash ?? Root(ownerId).Hash,
                    ShareDateTime = DateTime.UtcNow
                };
                media.Add(item);
                return Results.Json(MediaDto(item), statusCode: StatusCodes.Status201Created);
            }));

            api.MapGet("/v3/media/{hash}", (HttpContext context, string hash) => Locked(context, _ =>
            {
                var item = media.FirstOrDefault(m => m.Hash == hash);
                return item == null ? Store.NotFound(new { code = "media_not_found" }) : Results.Json(MediaDto(item));
            }));

            api.MapPut("/v3/media/{hash}", (HttpContext context, string hash, MediaRequest body) => Locked(context, _ =>
            {
                var item = media.FirstOrDefault(m => m.Hash == hash);
                if (item == null)
                {
                    return Store.NotFound(new { code = "media_not_found" });
                }

                if (body.MediaFileId == null || !store.Files.ContainsKey(body.MediaFileId))
                {
                    return Results.UnprocessableEntity(new { code = "media_file_not_found" });
                }

                item.StorageFileId = body.MediaFileId;
                item.UploadDateTime = DateTime.UtcNow;
                return Results.Accepted();
            }));

            api.MapDelete("/v3/media/{hash}", (HttpContext context, string hash) => Locked(context, _ =>
            {
                if (media.RemoveAll(m => m.Hash == hash) == 0)
                {
                    return Store.NotFound(new { code = "media_not_found" });
                }

                groups.ForEach(g => g.MediaHashes.Remove(hash));
                return Results.NoContent();
            }));
        }

        private static IEnumerable<T> Page<T>(IEnumerable<T> items, HttpContext context)
        {
            var query = context.Request.Query;
            items = items.Skip(int.TryParse(query["from"], out var from) ? from : 0);
            return int.TryParse(query["take"], out var take) ? items.Take(take) : items;
        }

        private static bool IsDownloadable(Store store, Media item) =>
            item.StorageFileId != null && store.Files.TryGetValue(item.StorageFileId, out var file) && file.IsComplete;

        private static string NewHash() => Store.NewId().Substring(0, 12);

        public class Person
        {
            public string ObsaDexId { get; set; }
            public string EmailAddress { get; set; }
            public string DisplayName { get; set; }
            public DateTime? FirstAccess { get; set; }
        }

        public class Group
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public List<Member> Members { get; set; } = new();
            public List<string> MediaHashes { get; set; } = new();
        }

        public class Member
        {
            public string ObsaDexId { get; set; }
            public string Role { get; set; }
        }

        public class Media
        {
            public string Hash { get; set; }
            public string OwnerId { get; set; }
            public string StorageFileId { get; set; }
            public string Title { get; set; }
            public MediaPrivacy Privacy { get; set; }
            public string ParentFolderHash { get; set; }
            public DateTime ShareDateTime { get; set; }
            public DateTime? UploadDateTime { get; set; }
        }

        public class Folder
        {
            public string Hash { get; set; }
            public string Name { get; set; }
            public string OwnerId { get; set; }
            public string ParentHash { get; set; }
        }

        public enum MediaPrivacy
        {
            Unknown,
            Public,
            Listed,
            Unlisted,
            Private
        }

        public class ProvisionRequest
        {
            public string ObsaDexId { get; set; }
            public string EmailAddress { get; set; }
            public string DisplayName { get; set; }
        }

        public class MemberRequest
        {
            public string EmailAddress { get; set; }
            public string Role { get; set; }
        }

        public class MediaHashRequest
        {
            public string MediaHash { get; set; }
        }

        public class FolderRequest
        {
            public string ObsaDexId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>The body of POST media (CreateMediaRequest) and of PUT media (CompleteMediaRequest).</summary>
        public class MediaRequest
        {
            public string Title { get; set; }
            public string ParentFolderHash { get; set; }
            public MediaPrivacy Privacy { get; set; }
            public string MediaFileId { get; set; }
        }
    }
}
