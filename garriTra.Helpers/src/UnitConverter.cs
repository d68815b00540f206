/*
 * Static length conversions between points, inches, centimetres and millimetres, built on 72
 * points per inch and 2.54 centimetres per inch; the metric-to-point conversions go through
 * inches.
 */
using JetBrains.Annotations;

namespace garriTra.Helpers
{
    public class UnitConverter
    {
        [Pure]
        public static double InchToPoint(double inch)
        {
            return inch * 72;
        }

        [Pure]
        public static double PointToInch(double point)
        {
            return (point) / 72;
        }

        [Pure]
        public static double CentimeterToInch(double centimeter)
        {
            return (centimeter) / 2.54;
        }

        [Pure]
        public static double InchToCentimeter(double inch)
        {
            return inch * 2.54;
        }

        [Pure]
        public static double MillimeterToPoint(double millimeter)
        {
            // For example, 10 mm is 1 cm, which is 1/2.54 ≈ 0.3937 in, and 0.3937 × 72 ≈ 28.35 pt.
            return CentimeterToPoint(millimeter / 10.0);
        }

        [Pure]
        public static double PointToMillimeter(double point)
        {
            // For example, 72 pt is 1 in, which is 2.54 cm and so 25.4 mm.
            return InchToCentimeter(PointToInch(point)) * 10.0;
        }

        [Pure]
        public static double PointToCentimeter(double point)
        {
            return InchToCentimeter(PointToInch(point));
        }

        [Pure]
        public static double CentimeterToPoint(double centimeter)
        {
            return InchToPoint(CentimeterToInch(centimeter));
        }
    }
}
