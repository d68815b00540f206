using System;

namespace garriTra.Models.ColorSpaces.Comparisons
{
    /// <summary>
    ///     CIE76 色差：两个颜色在 Lab 空间中的欧氏距离.
    /// </summary>
    public class Cie1976Comparison : IColorSpaceComparison
    {
        public double Compare(IColorSpace a, IColorSpace b)
        {
            var labA = a.To<Lab>();
            var labB = b.To<Lab>();
            return Math.Sqrt(Math.Pow(labA.L - labB.L, 2) + Math.Pow(labA.A - labB.A, 2) + Math.Pow(labA.B - labB.B, 2));
        }
    }
}
