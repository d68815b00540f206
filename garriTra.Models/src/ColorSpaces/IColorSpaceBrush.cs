/*
 * A color-space value held as a WPF SolidColorBrush, readable and settable.
 */
using System.Windows.Media;

namespace garriTra.Models.ColorSpaces
{
    public interface IColorSpaceBrush : IColorSpace
    {
        SolidColorBrush Value { get; set; }
    }
}
