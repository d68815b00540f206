/*
 * RGB color space: R, G and B as doubles, plus the IColorSpace conversions.
 */
namespace ColorSpaces
{
    public interface IRgb : IColorSpace
    {
        double R { get; set; }
        double G { get; set; }
        double B { get; set; }
    }
}
