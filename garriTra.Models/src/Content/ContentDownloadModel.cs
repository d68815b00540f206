/*
 * An immutable download result that Json.NET builds through its annotated constructor, pairing a
 * validity result with a map of file entries keyed by name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Models.Content
{
    public class ContentDownloadModel
    {
        private readonly ValidContentResult _type;
        private readonly Dictionary<string, string> _file;

        [JsonConstructor]
        public ContentDownloadModel(ValidContentResult type, Dictionary<string, string> file)
        {
            _type = type;
            _file = file;
        }

        public ValidContentResult Type
        {
            get { return _type; }
        }

        public Dictionary<string, string> File
        {
            get { return _file; }
        }

        public string DefaultFile
        {
            get
            {
                if (File == null)
                    return null;
                string url;
                // Only the "default" key is read. A missing map or a missing key gives null
                // instead of throwing.
                return File.TryGetValue("default", out url) ? url : null;
            }
        }
    }
}
