/*
 * Pairs an MsoAutoSize value with title and tooltip keys built from its enum name, e.g.
 * msoAutoSizeNone gives "msoAutoSizeNone" and "AutoSize_msoAutoSizeNone".
 */
using Microsoft.Office.Core;

namespace garriTra.Plugins.DesignTools.Models.ShapeFormat
{
    public class AutoSize
    {
        private readonly MsoAutoSize type;
        private readonly string titleKey;
        private readonly string toolTipKey;

        public AutoSize(MsoAutoSize type)
        {
            this.type = type;
            titleKey = type.ToString();
            toolTipKey = $"{nameof(AutoSize)}_{type}";
        }

        public MsoAutoSize Type => type;

        public string TitleKey => titleKey;

        public string ToolTipKey => toolTipKey;
    }
}
