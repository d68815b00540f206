/*
 * Immutable dialog description read from JSON, holding title, message, the two button captions and
 * a path icon.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class DialogModel : IDialog
    {
        private readonly string _title;
        private readonly string _message;
        private readonly string _okContent;
        private readonly string _cancelContent;
        private readonly IPathIcon _icon;

        /// <summary>
        /// The icon parameter is the concrete PathIconModel so Json.NET can create it. Its geometry
        /// and colour are read through the converters named on PathIconModel.
        /// </summary>
        [JsonConstructor]
        public DialogModel(string title, string message, string okContent, string cancelContent, PathIconModel icon)
        {
            _title = title;
            _message = message;
            _okContent = okContent;
            _cancelContent = cancelContent;
            _icon = icon;
        }

        public string Title => _title;

        public string Message => _message;

        public string OkContent => _okContent;

        public string CancelContent => _cancelContent;

        public IPathIcon Icon => _icon;
    }
}
