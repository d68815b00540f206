// Stand-in for MahApps.Metro: the busy ring shown while an image loads.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>An indeterminate progress indicator; plain control.</summary>
    public class ProgressRing : Control
    {
    }
}
