/*
 * Holds a feedback record for upload whose text fields are kept as given and whose image and log
 * paths are reduced to bare file names.
 */
using System.IO;
using Newtonsoft.Json;

namespace garriTra.Client.Models
{
    public class FeedbackUploadModel
    {
        private readonly string _account;
        private readonly string _description;
        private readonly string _system;
        private readonly string _image;
        private readonly string _log;

        [JsonConstructor]
        public FeedbackUploadModel(string account, string description, string system, string log, string image)
        {
            _system = system;
            _account = account;
            _description = description;
            // File.Exists is false for null, empty or missing paths, so an absent attachment
            // becomes null rather than throwing.
            _image = !File.Exists(image) ? null : Path.GetFileName(image);
            _log = !File.Exists(log) ? null : Path.GetFileName(log);
        }

        public string Account => _account;

        public string Description => _description;

        public string System => _system;

        public string Image => _image;

        public string Log => _log;

    }

}
