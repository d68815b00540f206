/*
 * Wraps the server's content endpoints: uploading, deleting and updating uploads, reading filters,
 * groups, tags and keywords for a content kind, toggling favorites, and searching contents. Each
 * method builds a relative URL and a body model, then hands both to the shared Request or Upload
 * helper along with an HTTP method and a cache duration. The read calls pass MetadataCacheTime or
 * ContentsCacheTime, while the write calls pass TimeSpan.Zero. After a successful write, each
 * write method calls ClearPagesCache for the affected kind.
 */
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

namespace garriTra.Client.Web
{
    public partial class Client : garriTra.Models.Session.IClient, IDisposable
    {
        public async Task<IUploadResult> UploadContent(string spaceId, ContentKind type, string filePath, CancellationToken token)
        {
            // The kind's enum name is lowercased into the path, so space "42" with a kind whose
            // name is Image gives "/contents/42/image".
            string url = "/contents/" + spaceId + "/" + type.ToString().ToLower();
            // The key "file" is the form field name, and the value is the local path of the file
            // to send.
            var files = new Dictionary<string, string> { { "file", filePath } };
            Response<UploadResultModel> response = await Upload<Response<UploadResultModel>>(HttpMethod.Post, url, files, token);
            if (response.IsSuccessful)
            {
                // The cache is cleared only when the upload succeeded, but the body below is
                // returned whatever the outcome.
                ClearPagesCache(type);
            }
            return response.Body;
        }

        public async Task<bool> DeleteUpload(string id, ContentKind type, CancellationToken token)
        {
            string url = "/contents";
            // The id goes into the body as a one-element array, and the URL carries no id, unlike
            // the update call.
            var body = new UploadDeleteModel(new string[] { id });
            Response<object> response = await Request<Response<object>>(HttpMethod.Delete, url, body, token, TimeSpan.Zero);
            bool success = response.IsSuccessful;
            if (success)
            {
                ClearPagesCache(type);
            }
            return success;
        }

        public async Task<bool> UpdateUpload(IUpload upload, ContentKind type, CancellationToken token)
        {
            // The upload's UniqueId selects the target in the path, and the whole upload object is
            // sent as the body.
            string url = "/contents/" + upload.UniqueId;
            Response<object> response = await Request<Response<object>>(HttpMethod.Put, url, upload, token, TimeSpan.Zero);
            bool success = response.IsSuccessful;
            if (success)
            {
                ClearPagesCache(type);
            }
            return success;
        }

        public async Task<IContentFilters> GetContentFilters(ContentKind type, CancellationToken token)
        {
            string url = "/contents/filters";
            var body = new ContentKindModel(type);
            // The kind is sent as the body of a GET, and the result is cached for
            // MetadataCacheTime, as in the tag and keyword lookups below.
            Response<ContentFiltersModel> response = await Request<Response<ContentFiltersModel>>(HttpMethod.Get, url, body, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<IContentGroups> GetContentGroups(ContentKind type, CancellationToken token)
        {
            string url = "/contents/groups";
            var body = new ContentKindModel(type);
            Response<ContentGroupsModel> response = await Request<Response<ContentGroupsModel>>(HttpMethod.Get, url, body, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<IContentTags> GetContentTags(ContentKind type, CancellationToken token)
        {
            string url = "/contents/tags";
            var body = new ContentKindModel(type);
            Response<ContentTagsModel> response = await Request<Response<ContentTagsModel>>(HttpMethod.Get, url, body, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<ISelectorItem> GetPopularTags(ContentKind type, CancellationToken token)
        {
            string url = "/contents/tags/popular";
            var body = new ContentKindModel(type);
            Response<SelectorItem> response = await Request<Response<SelectorItem>>(HttpMethod.Get, url, body, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<IContentKeywords> GetPopularKeywords(ContentKind type, CancellationToken token)
        {
            string url = "/contents/keywords/popular";
            var body = new ContentKindModel(type);
            Response<ContentKeywords> response = await Request<Response<ContentKeywords>>(HttpMethod.Get, url, body, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<bool> SetFavorite(IContent content, bool favorite, CancellationToken token)
        {
            // One URL serves both directions, and the HTTP method alone chooses between adding and
            // removing.
            string url = "/content/favorite";
            var body = new ContentIdModel(content.Id);
            Response<object> response;
            if (favorite)
            {
                response = await Request<Response<object>>(HttpMethod.Post, url, body, token, TimeSpan.Zero);
            }
            else
            {
                response = await Request<Response<object>>(HttpMethod.Delete, url, body, token, TimeSpan.Zero);
            }
            bool success = response.IsSuccessful;
            if (success)
            {
                // The kind to clear comes from the content itself, since this method takes no kind
                // parameter.
                ClearPagesCache(content.Type);
            }
            return success;
        }

        public async Task<IContents> GetContents(ContentKind type, int start, int size, string keywords, string group, IEnumerable<string> filters, IEnumerable<string> tags, CancellationToken token)
        {
            // Filters and tags are copied into lists for the search model, and a null sequence
            // makes ToList throw ArgumentNullException.
            List<string> filterList = filters.ToList();
            List<string> tagList = tags.ToList();
            var body = new ContentSearchModel(type, start, size, keywords, group, filterList, tagList);
            string url = "/contents";
            // Listings use ContentsCacheTime instead of the metadata duration.
            Response<ContentsModel> response = await Request<Response<ContentsModel>>(HttpMethod.Get, url, body, token, ContentsCacheTime);
            return response.Body;
        }
    }
}
