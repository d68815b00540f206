using ColorSpaces;
using ColorSpaces.Converters;

namespace garriTra.Plugins.SmartSelect.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// An Office RGB value (red in the low byte) as a colour the comparers take.
        /// </summary>
        public static IColorSpace ToRgbColor(this int value) => value.ToRgb();
    }
}
