using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// Makes PowerPoint fit a text box again after its text was cut or merged.
    /// </summary>
    public static class ShapeLayoutExtensions
    {
        /// <summary>
        /// Sets the text frame's auto-size off and back, so a box that fits its text is resized
        /// to the text it holds now.
        /// </summary>
        public static void RefreshLayout(this Shape shape)
        {
            if (shape.HasTextFrame != MsoTriState.msoTrue)
            {
                return;
            }

            var autoSize = shape.TextFrame.AutoSize;
            shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.AutoSize = autoSize;
        }
    }
}
