/*
 * Immutable group of four display strings: icon data, title, description and EscDescription. The
 * constructor fixes them, and they are exposed read-only.
 */
namespace garriTra.Plugins.ZoomIt.Models
{
    public class ZoomItem
    {
        private readonly string _iconData;
        private readonly string _title;
        private readonly string _description;
        private readonly string _escDescription;

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks, so any property may return
        /// null.
        /// </summary>
        public ZoomItem(string iconData, string title, string description, string escDescription)
        {
            _iconData = iconData;
            _title = title;
            _description = description;
            _escDescription = escDescription;
        }

        public string IconData => _iconData;

        public string Title => _title;

        public string Description => _description;

        public string EscDescription => _escDescription;
    }
}
