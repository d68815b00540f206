/*
 * Holds downloadable files keyed by name and picks one of them as the default.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session.Content;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class ContentDownloadModel : IContentDownload
    {
        [JsonConstructor]
        public ContentDownloadModel(Dictionary<string, string> files)
        {
            Files = files;
        }

        public Dictionary<string, string> Files { get; }

        /// <summary>
        /// Returns null for a null or empty map, the value under "default" when present, and
        /// otherwise the value of whichever entry the dictionary enumerates first.
        /// </summary>
        public string DefaultFile()
        {
            if (Files == null || !Files.Any())
                return null;

            if (!Files.TryGetValue("default", out var fileLink))
            {
                return Files.First().Value;
            }
            return fileLink;
        }

    }
}
