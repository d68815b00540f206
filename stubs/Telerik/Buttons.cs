// Stand-in for Telerik's RadButton and RadToggleButton (Telerik.Windows.Controls): plain WPF buttons.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadToggleButton : ToggleButton
    {
    }
}
