namespace garriTra.Models.ColorSpaces.Conversions
{
    /// <summary>
    ///     Office 颜色值（R + G * 256 + B * 65536）与 RGB 之间的转换.
    /// </summary>
    internal static class ColorSpaceLongConverter
    {
        internal static long ToColorSpace(IRgb color)
        {
            return ToByte(color.R) + ToByte(color.G) * 256L + ToByte(color.B) * 65536L;
        }

        internal static IRgb ToColor(IColorSpaceLong item)
        {
            return new Rgb(item.Value & 0xFF, (item.Value >> 8) & 0xFF, (item.Value >> 16) & 0xFF);
        }

        /// <summary>
        ///     通道值四舍五入并限制在 0–255.
        /// </summary>
        internal static byte ToByte(double channel)
        {
            return (byte)System.Math.Max(0, System.Math.Min(255, System.Math.Round(channel)));
        }
    }
}
