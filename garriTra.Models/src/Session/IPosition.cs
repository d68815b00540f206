/*
 * Placement of an item: either Embed or Float, an int index, and WPF horizontal and vertical
 * alignment.
 */
using System.Windows;

namespace garriTra.Models.Session
{
    public enum PositionType
    {
        Embed,
        Float
    }

    public interface IPosition
    {
        PositionType Type { get; }
        int Index { get; }
        HorizontalAlignment HorizontalAlignment { get; }
        VerticalAlignment VerticalAlignment { get; }
    }
}
