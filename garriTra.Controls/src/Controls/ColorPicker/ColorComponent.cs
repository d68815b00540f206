/*
 * Abstract description of one color channel: its value range, its display name, and how to read
 * its value from a WPF color.
 */
namespace garriTra.Controls.Controls.ColorPicker
{
    public abstract class ColorComponent
    {
        public abstract int MaxValue { get; }
        public abstract int MinValue { get; }
        public abstract string Name { get; }
        public abstract int Value(System.Windows.Media.Color color);
    }
}
