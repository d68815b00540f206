/*
 * Extension methods on IClient wrap the website's idea endpoints. Each one builds a URL path and
 * an optional model, calls client.Request with an HTTP method and timeout, and returns
 * Response.Body or IsSuccessful. GetIdeas may fetch one following page before it returns, and it
 * reports non-blank keywords to the tracker. Thumbs-up and favorite calls share the private Post
 * and Delete helpers, keyed by an idea id, and a successful favorite change clears cached listing
 * paths.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Session;
using garriTra.Plugins.WebsiteLibrary.Models;
using garriTra.Plugins.Library.Models;

namespace garriTra.Plugins.WebsiteLibrary.Helpers {
    public static class ClientHelper {
        /// <summary>
        /// Timeout for idea listings and sections; the thumbs-up, favorite and course calls pass no
        /// timeout, so they get whatever Request uses by default.
        /// </summary>
        private static readonly TimeSpan REQUEST_TIMEOUT = TimeSpan.FromHours(1);
        /// <summary>
        /// Groups and tags get a one-day timeout, longer than the one-hour timeout used for
        /// listings.
        /// </summary>
        private static readonly TimeSpan REQUEST_TIMEOUT_FOR_GROUPS = TimeSpan.FromDays(1);

        public static async Task<SelectorGroups> GetIdeaGroups(
            this IClient client, CancellationToken token)
        {
            var urlPath = "/idea/groups";
            var response = await client.Request<Response<SelectorGroups>>(
                HttpMethod.Get, urlPath, null, token, REQUEST_TIMEOUT_FOR_GROUPS
            );
            return response.Body;
        }

        public static async Task<SelectorGroup> GetIdeaTags(
            this IClient client, CancellationToken token)
        {
            var urlPath = "/idea/tags";
            var response = await client.Request<Response<SelectorGroup>>(
                HttpMethod.Get, urlPath, null, token, REQUEST_TIMEOUT_FOR_GROUPS
            );
            return response.Body;
        }

        public static async Task<IIdeas> GetIdeas(
            this IClient client, int start, int size, string keywords,
            string group, string tag, bool autoNextPage = true,
            CancellationToken token = default(CancellationToken))
        {
            // start is an offset and size is the page length; both go into the query model with
            // the keyword, group and tag filters.
            var model = new IdeaSearchModel(start, size, keywords, group, tag);

            var urlPath = "/ideas";
            var response = await client.Request<Response<IdeasModel>>(
                HttpMethod.Get, urlPath, model, token, REQUEST_TIMEOUT
            );
            var data = response.Body;

            if (autoNextPage)
            {
                // The task is awaited, so the caller also waits for the next-page request, yet
                // only the first page's data is returned. The token only affects starting the
                // task; the inner request gets CancellationToken.None.
                await Task.Run(async () =>
                {
                    // The follow-up runs only when at least one item lies beyond this page. With
                    // start 0, size 20 and Total 21, 0+20+1 <= 21, so offset 20 is fetched; with
                    // Total 20 it is skipped. A null body also skips it.
                    if (data != null && start + size + 1 <= data.Total)
                    {
                        // autoNextPage is false here, so each call requests at most one extra
                        // page.
                        await client.GetIdeas(start + size, size,
                            keywords, group, tag, false, CancellationToken.None);
                    }
                }, token);
            }

            if (!string.IsNullOrWhiteSpace(keywords))
            {
                // Tracker may be null, in which case nothing is tracked; blank keywords are never
                // tracked.
                client.Tracker?.TrackSearch(keywords);
            }

            return data;
        }

        /// <summary>
        /// Shared by both section endpoints, which differ only in path and return a
        /// SectionIdeasModel body as ISectionIdeas.
        /// </summary>
        private static async Task<ISectionIdeas> Http(
            this IClient client, string urlPath, CancellationToken token)
        {
            var response = await client.Request<Response<SectionIdeasModel>>(
                HttpMethod.Get, urlPath, null, token, REQUEST_TIMEOUT
            );
            return response.Body;
        }

        public static async Task<ISectionIdeas> GetSection1(
            this IClient client, CancellationToken token)
        {
            const string urlPath = "/idea/section1";
            return await client.Http(urlPath, token);
        }

        public static async Task<ISectionIdeas> GetSection2(
            this IClient client, CancellationToken token)
        {
            const string urlPath = "/idea/section2";
            return await client.Http(urlPath, token);
        }


        #region Thumbs up / Favorite

        /// <summary>
        /// Sends the id in an IdeaIdModel and returns IsSuccessful rather than a body; Delete below
        /// mirrors it with HttpMethod.Delete.
        /// </summary>
        private static async Task<bool> Post(
            this IClient client, string urlPath, int id, CancellationToken token)
        {
            var model = new IdeaIdModel(id);
            var response = await client.Request<Response<object>>(
                HttpMethod.Post, urlPath, model, token
            );
            return response.IsSuccessful;
        }

        private static async Task<bool> Delete(
            this IClient client, string urlPath, int id, CancellationToken token)
        {
            var model = new IdeaIdModel(id);
            var response = await client.Request<Response<object>>(
                HttpMethod.Delete, urlPath, model, token
            );
            return response.IsSuccessful;
        }

        public static async Task<bool> PostThumbsUp(
            this IClient client, int id, CancellationToken token)
        {
            var urlPath = "/idea/thumbs-up";
            return await client.Post(urlPath, id, token);
        }

        public static async Task<bool> DeleteThumbsUp(
            this IClient client, int id, CancellationToken token)
        {
            var urlPath = "/idea/thumbs-up";
            return await client.Delete(urlPath, id, token);
        }

        public static async Task<bool> PostFavorite(
            this IClient client, int id, CancellationToken token)
        {
            var urlPath = "/idea/favorite";
            var success = await client.Post(urlPath, id, token);
            if (success)
            {
                // Only on success, cache entries whose path contains "/ideas?" are cleared; a
                // failed post leaves the cache untouched.
                client.ClearCache(cachedPath => cachedPath.Contains("/ideas?"));
            }
            return success;
        }

        public static async Task<bool> DeleteFavorite(
            this IClient client, int id, CancellationToken token)
        {
            var urlPath = "/idea/favorite";
            var success = await client.Delete(urlPath, id, token);
            if (success)
            {
                // Same clearing as PostFavorite, done only after a successful removal.
                client.ClearCache(cachedPath => cachedPath.Contains("/ideas?"));
            }
            return success;
        }

        #endregion

        /// <summary>
        /// No token or timeout is passed, so the request uses Request's defaults and cannot be
        /// cancelled by the caller.
        /// </summary>
        public static async Task<CourseModel> GetCourse(this IClient client)
        {
            var urlPath = "/course";
            var response = await client.Request<Response<CourseModel>>(
                HttpMethod.Get, urlPath
            );
            return response.Body;
        }
    }
}
