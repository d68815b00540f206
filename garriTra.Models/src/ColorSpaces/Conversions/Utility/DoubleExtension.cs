/*
 * Compares doubles within an absolute tolerance, inclusive at the bound, with a default of 0.0001.
 * So 0.00005 counts as equal to 0.
 */
using System;

namespace garriTra.Models.ColorSpaces.Conversions.Utility
{
    internal static class DoubleExtension
    {
        private const double DefaultPrecision = 0.0001;
        
        internal static bool BasicallyEqualTo(this double a, double b)
        {
            return BasicallyEqualTo(a, b, DefaultPrecision);
        }

        internal static bool BasicallyEqualTo(this double a, double b, double precision)
        {
            return Math.Abs(a - b) <= precision;
        }
    }
}
