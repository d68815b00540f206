/*
 * Compares two color spaces and gives the result as a double.
 */
namespace ColorSpaces.Comparers
{
    public interface IColorSpaceComparer
    {
        double Compare(IColorSpace a, IColorSpace b);
    }
}
