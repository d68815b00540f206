/*
 * A color-space value held as a WPF Color struct, readable and settable.
 */
using System.Windows.Media;

namespace garriTra.Models.ColorSpaces
{
    public interface IColorSpaceColor : IColorSpace
    {
        System.Windows.Media.Color Value { get; set; }
    }
}
