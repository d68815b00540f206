// Stand-in for Telerik UI for WPF: ThemeEffectsHelper (Telerik.Windows.Controls.MaterialControls), which
// holds whether the themes draw acrylic effects, and Telerik.Windows.Controls.Navigation, a namespace the
// tree names in a using directive only; and ITraceMonitor, the receiver of the controls' feature-use
// reports.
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

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Stand-in for Telerik's ITraceMonitor: the receiver of the controls' feature-use reports.
    /// </summary>
    public interface ITraceMonitor
    {
        void TrackAtomicFeature(string feature);

        void TrackError(string feature, System.Exception exception);

        void TrackFeatureCancel(string feature);

        void TrackFeatureStart(string feature);

        void TrackFeatureEnd(string feature);

        void TrackValue(string feature, long value);
    }
}
