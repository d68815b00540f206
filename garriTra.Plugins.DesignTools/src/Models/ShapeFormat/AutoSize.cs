/*
 * Pairs an MsoAutoSize value with a localized title and tooltip. The constructor looks them up
 * once from resources, using the key from GetLocalKey and the same key with "_ToolTip" appended.
 * ResourceManager.GetString returns null for a missing key.
 */
using garriTra.Plugins.DesignTools.Properties;
using garriTra.Theme.Core.Converters;

namespace garriTra.Plugins.DesignTools.Models.ShapeFormat
{
    public class AutoSize
    {
        private readonly MsoAutoSize _type;
        private readonly string _title;
        private readonly string _tooltip;

        public AutoSize(MsoAutoSize type)
        {
            _type = type;

            var key = type.GetLocalKey();
            _title = Resources.ResourceManager.GetString(key);
            _tooltip = Resources.ResourceManager.GetString(key + "_ToolTip");
        }

        public MsoAutoSize Type => _type;

        public string Title => _title;

        public string ToolTip => _tooltip;
    }
}
