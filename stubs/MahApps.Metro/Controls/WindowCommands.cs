// Stand-in for MahApps.Metro: the row of buttons in a MetroWindow's title bar.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>Items (buttons) shown in a window's title bar.</summary>
    public class WindowCommands : ItemsControl
    {
    }
}
