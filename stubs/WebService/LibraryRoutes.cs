// Stands in for the product's web service: the older library windows' contents (search, tags, the download
// check under /api/...) and the bulletins list as the older notifications window reads them. A content's
// "level" (free unless said) decides who may download it: premium contents are locked to everyone here,
// since nobody is premium; the download check asks who is not signed in to sign in, and who is to upgrade.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public partial class Routes
    {
        /// <summary>The content types of the older library windows, as their paths name them.</summary>
        private static readonly string[] LibraryTypes =
            { "icon", "smartdiagram", "color", "diagram", "theme", "website", "picture", "logo", "chart", "vector" };

        private void AddLibraryRoutes()
        {
            foreach (var type in LibraryTypes)
            {
                Add($"POST /api/{type}/search", r => SearchLibrary(r, type));
                Add($"GET /api/{type}/tags", r => ApiReply.Ok(new JObject { ["tags"] = LibraryTags(type) }));
            }
            Add("GET /api/content", ValidLibraryContent);
            // nobody has an upload space here: the free plan's limit, which asks to upgrade
            Add("GET /contents/upload/limit", r => ApiReply.Ok(new JObject { ["permission"] = "Free", ["limit"] = 0 }));
            Add("GET /contents/updates", r => ApiReply.Ok(ContentUpdates()));
            Add("GET /bulletins", ListBulletins);
            Add("GET /bulletins/tags", r => ApiReply.Ok(new JObject { ["tags"] = BulletinTags(r) }));
            Add("POST /bulletins/read", r => MarkBulletin(r, true));
            Add("DELETE /bulletins/read", r => MarkBulletin(r, false));
        }

        private static bool IsPremium(JObject content) => string.Equals((string) content["level"], "premium", StringComparison.OrdinalIgnoreCase);

        /// <summary>A content as the older ItemModel reads it: its id as contentId, its level as group, locked if premium, the user's like and thumbs-up and the thumbs-up count.</summary>
        private JObject LibraryItem(JObject content, ApiRequest request)
        {
            var served = Served(content, request);
            var user = SessionUser(request);
            var id = (string) content["id"];
            return new JObject
            {
                ["contentId"] = int.Parse((string) content["id"]),
                ["uniqueId"] = content["uniqueId"],
                ["file"] = served["files"],
                ["thumbnail"] = content["thumbnail"],
                ["gallery"] = content["gallery"],
                ["title"] = content["title"],
                ["description"] = content["description"],
                ["keywords"] = content["keywords"],
                ["tags"] = content["tags"],
                ["author"] = content["author"],
                ["link"] = content["link"],
                ["group"] = IsPremium(content) ? "premium" : "free",
                ["permission"] = IsPremium(content) ? "Locked" : "Valid",
                // a signed-out user has no marks: the windows ask to sign in first
                ["like"] = user == null ? null : served["isFavorite"],
                ["ThumbsUp"] = user == null ? null : (JToken) _data.Favorites.ContainsKey(ThumbsUpMark + (string) user["id"] + "/" + id),
                ["thumbsUps"] = _data.Favorites.Keys.Count(key => key.StartsWith(ThumbsUpMark) && key.EndsWith("/" + id))
            };
        }

        /// <summary>
        /// The contents of a type matching the search ({request: {start, size, keywords, tags, group}}):
        /// {items, total}, total counting all matches.
        /// </summary>
        private ApiReply SearchLibrary(ApiRequest request, string type)
        {
            var search = request.Body?["request"] as JObject ?? new JObject();
            string Field(string name) => (string) search.Properties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Value;
            var keywords = Field("keywords");
            var group = Field("group");
            var tags = (search.Properties().FirstOrDefault(p => p.Name.Equals("tags", StringComparison.OrdinalIgnoreCase))?.Value as JArray)?.Select(t => (string) t).ToList();
            var all = _data.Array("contents").OfType<JObject>().Where(c =>
                (string) c["type"] == type
                && (string.IsNullOrEmpty(group) || group == (IsPremium(c) ? "premium" : "free"))
                && (tags == null || tags.All(t => (c["tags"] as JObject)?[t] != null))
                && HasKeywords(c, keywords)).ToList();
            return ApiReply.Ok(new JObject
            {
                ["items"] = new JArray(Page(all, Field("start"), Field("size"), 20).Select(c => LibraryItem(c, request))),
                ["total"] = all.Count
            });
        }

        /// <summary>The tags of a type's contents, in one group: {tags: {name, values: [{id, value}]}}.</summary>
        private JObject LibraryTags(string type) => new JObject
        {
            ["tags"] = new JObject
            {
                ["name"] = "tags",
                ["values"] = new JArray(_data.Array("contents").Where(c => (string) c["type"] == type)
                    .SelectMany(c => (c["tags"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    .GroupBy(t => t.Name).Select(g => new JObject { ["id"] = g.Key, ["value"] = g.First().Value }))
            }
        };

        /// <summary>
        /// Whether the content may be downloaded: {type, file}. Free contents: ok with their files;
        /// premium ones: sign in first, then upgrade (nobody is premium here).
        /// </summary>
        private ApiReply ValidLibraryContent(ApiRequest request)
        {
            var id = request.Value("contentId");
            var content = _data.Array("contents").OfType<JObject>().FirstOrDefault(c => (string) c["id"] == id);
            if (content == null)
                return ApiReply.Ok(new JObject { ["type"] = "nodownloadcontent", ["file"] = null });
            if (!IsPremium(content))
                return ApiReply.Ok(new JObject { ["type"] = "ok", ["file"] = Served(content, request)["files"] });
            return ApiReply.Ok(new JObject { ["type"] = SessionUser(request) == null ? "unlogined" : "freeuserlimitation", ["file"] = null });
        }

        /// <summary>The new contents by kind: the data's contents marked new.</summary>
        private JObject ContentUpdates() => new JObject(_data.Array("contents").Where(c => (bool?) c["new"] == true)
            .GroupBy(c => (string) c["type"]).Select(g => new JProperty(g.Key, g.Count())));

        /// <summary>A bulletin as the device that asks has read it (or finished with it).</summary>
        private static string BulletinKey(ApiRequest request, string id) => request.AppKey + "/" + id;

        private bool IsBulletinRead(ApiRequest request, JToken bulletin) =>
            _data.ReadBulletins.ContainsKey(BulletinKey(request, (string) bulletin["id"]));

        /// <summary>
        /// A bulletin with what its text holds (title, description, link, time) beside it, flagged
        /// while the device has not read it.
        /// </summary>
        private JObject BulletinItem(ApiRequest request, JObject bulletin)
        {
            var item = (JObject) bulletin.DeepClone();
            if ((string) bulletin["data"] is string data && data.StartsWith("{"))
                foreach (var field in new[] { "title", "description", "link", "createTime" })
                    item[field] = JObject.Parse(data)[field];
            item["flag"] = !IsBulletinRead(request, bulletin);
            return item;
        }

        /// <summary>
        /// The bulletins: a page of them ({tagId, start, size}) with their total for the notifications
        /// list, or else those the device has not finished with, to be shown.
        /// </summary>
        private ApiReply ListBulletins(ApiRequest request)
        {
            var all = _data.Array("bulletins").OfType<JObject>();
            if (request.Value("size") == null)
                return ApiReply.Ok(new JObject { ["items"] = new JArray(all.Where(b => !IsBulletinRead(request, b)).Select(b => BulletinItem(request, b))) });
            var tagId = request.Value("tagId");
            var list = all.Where(b => (string) b["event"] == "bulletin" && (tagId == null || (string) b["tagId"] == tagId)).ToList();
            return ApiReply.Ok(new JObject
            {
                ["items"] = new JArray(Page(list, request.Value("start"), request.Value("size"), 10).Select(b => BulletinItem(request, b))),
                ["total"] = list.Count
            });
        }

        /// <summary>The bulletins' tags, each with the count of its bulletins the device has not read.</summary>
        private JArray BulletinTags(ApiRequest request) => new JArray(_data.Array("bulletinTags").OfType<JObject>().Select(t =>
        {
            var tag = (JObject) t.DeepClone();
            tag["count"] = _data.Array("bulletins").Count(b => (string) b["tagId"] == (string) t["id"] && !IsBulletinRead(request, b));
            return tag;
        }));

        private ApiReply MarkBulletin(ApiRequest request, bool read)
        {
            var id = request.Value("id");
            if (!_data.Array("bulletins").Any(b => (string) b["id"] == id))
                return ApiReply.Error(ErrorCode.NotFound, "no such bulletin");
            if (read)
                _data.ReadBulletins[BulletinKey(request, id)] = true;
            else
                _data.ReadBulletins.TryRemove(BulletinKey(request, id), out _);
            return ApiReply.Ok(null);
        }
    }
}
