/*
 * Contract for comparing two color-space values into a double.
 */
namespace garriTra.Models.ColorSpaces.Comparisons
{
	public interface IColorSpaceComparison
	{
		double Compare(IColorSpace a, IColorSpace b);
	}
}
