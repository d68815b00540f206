/*
 * Bundles two string-to-string maps, one exposed as Json and one as Files, both set once through
 * the constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Models.Upload
{
    public class UploadRequestModel
    {
        /// <summary>
        /// The dictionaries are stored by reference rather than copied, so whoever holds them can
        /// still change their contents.
        /// </summary>
        [JsonConstructor]
        public UploadRequestModel(Dictionary<string, string> json, Dictionary<string, string> files)
        {
            this.Json = json;
            this.Files = files;
        }

        public Dictionary<string, string> Json { get; private set; }
        public Dictionary<string, string> Files { get; private set; }
    }
}
