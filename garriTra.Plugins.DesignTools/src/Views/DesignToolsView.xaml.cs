/*
 * Code-behind for the view that Plugin shows as a PowerPoint task pane for DesignToolsViewModel.
 * Its presentation override gives the presenter the pane's sizes, dock positions and settings
 * store, and Plugin then finds the pane through GetHWndTaskPaneEx.
 */
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.DesignTools.ViewModels;

namespace garriTra.Plugins.DesignTools.Views
{
    /// <summary>
    /// DesignToolsView.xaml 的交互逻辑
    /// </summary>
    public partial class DesignToolsView : MetroMvxView<DesignToolsViewModel>, IMvxOverridePresentationAttribute
    {
        public DesignToolsView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Returns the same attribute for every request: a default size of 260 by 180, a
            // minimum of 130 by 160, drag-and-drop allowed, and all four sides as drop positions.
            // The settings key TaskPaneUiSettings differs from TaskPaneUserSettings, which Plugin
            // reads for auto-start, although both live in Properties.Settings.Default.
            return new MetroMvxTaskPaneExPresentationAttribute
            {
                DefaultWidth = 260,
                DefaultHeight = 180,
                MinimumWidth = 130,
                MinimumHeight = 160,
                AllowedDropPositions = AddinExpress.PP.ADXPowerPointAllowedDropPositions.Top |
                                        AddinExpress.PP.ADXPowerPointAllowedDropPositions.Bottom |
                                        AddinExpress.PP.ADXPowerPointAllowedDropPositions.Left |
                                        AddinExpress.PP.ADXPowerPointAllowedDropPositions.Right,
                IsDragDropAllowed = true,
                Splitter = AddinExpress.PP.ADXPowerPointSplitter.Standard,
                SettingsBase = Properties.Settings.Default,
                SettingsKey = "TaskPaneUiSettings"
            };
        }
    }
}
