/*
 * Declares a two-member enum that chooses between adding and removing a watermark.
 */
using garriTra.Core;
using garriTra.Core.Logging;
using garriTra.Enums;
using garriTra.Plugins.AddRemoveWatermark.Properties;
using PPt = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public enum AddRemoveWatermarkKind
    {
        /// <summary>
        /// Explicit numbers keep each value fixed even if the members are reordered.
        /// </summary>
        AddWatermark = 0,
        RemoveWatermark = 1
    }
}
