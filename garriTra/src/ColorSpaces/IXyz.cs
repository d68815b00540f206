/*
 * XYZ color space: X, Y and Z as doubles, plus the IColorSpace conversions.
 */
namespace ColorSpaces
{
    public interface IXyz : IColorSpace
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
}
