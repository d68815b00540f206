using System.Globalization;

namespace garriTra.Models.ColorSpaces.Conversions
{
    /// <summary>
    ///     十六进制颜色（RRGGBB，读入时可带 "#"）与 RGB 之间的转换；无法解析的值得到黑色.
    /// </summary>
    internal static class ColorSpaceHexConverter
    {
        internal static void ToColorSpace(IRgb color, IColorSpaceHex item)
        {
            item.Value = ColorSpaceLongConverter.ToByte(color.R).ToString("X2")
                         + ColorSpaceLongConverter.ToByte(color.G).ToString("X2")
                         + ColorSpaceLongConverter.ToByte(color.B).ToString("X2");
        }

        internal static IRgb ToRgb(IColorSpaceHex item)
        {
            var hex = (item.Value ?? string.Empty).TrimStart('#');
            if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                return new Rgb();
            }
            return new Rgb((value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);
        }
    }
}
