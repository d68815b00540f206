/*
 * Writes an RGB colour as six uppercase hex digits and parses hex text back through WPF's
 * ColorConverter, returning a new Rgb on any failure.
 */
using System;

namespace ColorSpaces.Converters
{
    public static class HexConverter
    {
        public static string ToHex(this IRgb rgb)
        {
            // Example: 255, 128, 0 gives FF8000, with no '#'.
            int intValue = (int)rgb.R;
            string red = intValue.ToString("X2");
            intValue = (int)rgb.G;
            string green = intValue.ToString("X2");
            intValue = (int)rgb.B;
            string blue = intValue.ToString("X2");

            return $"{red}{green}{blue}";
        }

        public static IRgb ToRgb(this string hex)
        {
            try
            {
                // The '#' is added because ToHex leaves it off; a null string throws here and
                // reaches the catch.
                if (!hex.StartsWith("#"))
                {
                    hex = "#" + hex;
                }

                // We are assuming here that we have a valid hex string #FFFFFF
                var colorRgb = (System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(hex));
                var rgb = colorRgb.ToRgb();

                return rgb;
            }
            catch (Exception)
            {
                return new Rgb();
            }
        }
    }
}
