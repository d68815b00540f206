// Stand-in for Telerik UI for WPF: ThemeEffectsHelper (Telerik.Windows.Controls.MaterialControls), which
// holds whether the themes draw acrylic effects, and Telerik.Windows.Controls.Navigation, a namespace the
// tree names in a using directive only.
namespace Telerik.Windows.Controls.MaterialControls
{
    public static class ThemeEffectsHelper
    {
        public static bool IsAcrylicEnabled { get; set; } = true;
    }
}

namespace Telerik.Windows.Controls.Navigation
{
    public static class RadWindowInteropHelper
    {
    }
}
