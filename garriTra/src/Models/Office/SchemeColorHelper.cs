using System.Collections.Generic;
using System.Linq;
using garriTra.Models.Helpers;
using garriTra.Models.OfficeColor;

namespace garriTra.Models.Office
{
    /// <summary>
    /// Colours a colour selector offers for a slide: the theme colours of its scheme, then
    /// Office's ten standard colours.
    /// </summary>
    public static class SchemeColorHelper
    {
        /// <summary>
        /// Office RGB integers (red in the low byte): dark red, red, orange, yellow, light green,
        /// green, light blue, blue, dark blue and purple.
        /// </summary>
        private static readonly int[] StandardColors =
        {
            0x0000C0, 0x0000FF, 0x00C0FF, 0x00FFFF, 0x50D092, 0x50B000, 0xF0B000, 0xC07000, 0x602000, 0xA03070
        };

        /// <summary>
        /// A null slide gives the standard colours only.
        /// </summary>
        public static IEnumerable<OfficeColor.OfficeColor> GetStandarSchemeColor(this object slide)
        {
            return OfficeColorHelper.GetThemeColors(slide)
                .Concat(StandardColors.Select(rgb => new OfficeStandardColor(rgb)));
        }
    }
}
