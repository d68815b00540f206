using System;

namespace ColorSpaces.Converters
{
    /// <summary>
    /// sRGB (D65) to CIE XYZ and back; X, Y and Z are on the 0 to 100 scale of the white point.
    /// </summary>
    public static class XyzConverter
    {
        /// <summary>
        /// D65 white point, 2° observer.
        /// </summary>
        public static Xyz WhiteReference { get; } = new Xyz(95.047, 100.000, 108.883);

        /// <summary>
        /// CIE ε = 216 / 24389.
        /// </summary>
        public const double Epsilon = 216.0 / 24389.0;

        /// <summary>
        /// CIE κ = 24389 / 27.
        /// </summary>
        public const double Kappa = 24389.0 / 27.0;

        public static IXyz ToXyz(this IRgb rgb)
        {
            // The sRGB companding is undone first, so the matrix works on linear light.
            var r = PivotRgb(rgb.R / 255);
            var g = PivotRgb(rgb.G / 255);
            var b = PivotRgb(rgb.B / 255);

            return new Xyz(
                r * 0.4124 + g * 0.3576 + b * 0.1805,
                r * 0.2126 + g * 0.7152 + b * 0.0722,
                r * 0.0193 + g * 0.1192 + b * 0.9505);
        }

        /// <summary>
        /// Colours outside the sRGB gamut are clipped to 0 to 255.
        /// </summary>
        public static IRgb ToRgb(this IXyz xyz)
        {
            var x = xyz.X / 100;
            var y = xyz.Y / 100;
            var z = xyz.Z / 100;

            var r = x * 3.2406 + y * -1.5372 + z * -0.4986;
            var g = x * -0.9689 + y * 1.8758 + z * 0.0415;
            var b = x * 0.0557 + y * -0.2040 + z * 1.0570;

            return new Rgb(ToRgbChannel(r), ToRgbChannel(g), ToRgbChannel(b));
        }

        private static double PivotRgb(double n)
        {
            return (n > 0.04045 ? Math.Pow((n + 0.055) / 1.055, 2.4) : n / 12.92) * 100;
        }

        private static double ToRgbChannel(double n)
        {
            n = n > 0.0031308 ? 1.055 * Math.Pow(n, 1 / 2.4) - 0.055 : 12.92 * n;
            return Math.Max(0, Math.Min(255, n * 255));
        }
    }
}
