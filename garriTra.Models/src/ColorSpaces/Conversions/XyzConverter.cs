using System;

namespace garriTra.Models.ColorSpaces.Conversions
{
    /// <summary>
    ///     sRGB（D65）与 CIE XYZ 之间的转换；X、Y、Z 以 0–100 为尺度.
    /// </summary>
    internal static class XyzConverter
    {
        internal static IXyz WhiteReference { get; } = new Xyz(95.047, 100.000, 108.883);

        internal const double Epsilon = 216.0 / 24389.0;

        internal const double Kappa = 24389.0 / 27.0;

        internal static void ToColorSpace(IRgb color, IXyz item)
        {
            // 先去掉 sRGB 的伽马，再用矩阵转换线性光.
            var r = PivotRgb(color.R / 255.0);
            var g = PivotRgb(color.G / 255.0);
            var b = PivotRgb(color.B / 255.0);

            item.X = r * 0.4124 + g * 0.3576 + b * 0.1805;
            item.Y = r * 0.2126 + g * 0.7152 + b * 0.0722;
            item.Z = r * 0.0193 + g * 0.1192 + b * 0.9505;
        }

        internal static IRgb ToColor(IXyz item)
        {
            var x = item.X / 100;
            var y = item.Y / 100;
            var z = item.Z / 100;

            var r = x * 3.2406 + y * -1.5372 + z * -0.4986;
            var g = x * -0.9689 + y * 1.8758 + z * 0.0415;
            var b = x * 0.0557 + y * -0.2040 + z * 1.0570;

            return new Rgb(ToRgbChannel(r), ToRgbChannel(g), ToRgbChannel(b));
        }

        internal static double CubicRoot(double n) => Math.Pow(n, 1d / 3);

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
