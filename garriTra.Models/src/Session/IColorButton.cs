/*
 * A button from IButton that also carries a WPF Color.
 */
using System.Windows.Media;

namespace garriTra.Models.Session
{
    public interface IColorButton : IButton
    {
        System.Windows.Media.Color Color { get; }
    }
}
