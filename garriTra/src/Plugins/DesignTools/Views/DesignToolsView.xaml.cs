/*
 * Code-behind for a Metro-styled view bound to DesignToolsViewModel that chooses its own MvvmCross
 * presentation: a task pane with size limits whose layout is stored in the plug-in's settings. The
 * settings key comes from nameof, which ties it to the TaskPaneUiSettings2 property, so renaming
 * that property without updating this reference fails to compile.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.DesignTools.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.DesignTools.Views
{
    public partial class DesignToolsView : MetroMvxView<DesignToolsViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Only loads the layout generated from the matching XAML file; pane sizing comes from the
        /// presentation attribute below.
        /// </summary>
        public DesignToolsView() => InitializeComponent();

        /// <summary>
        /// Presents the view as a task pane; its size is kept in the plug-in's settings.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) => new MetroMvxTaskPanePresentationAttribute
        {
            MinimumWidth = 260,
            DefaultWidth = 180,
            MinimumHeight = 130,
            DefaultHeight = 160,
            SettingsBase = Properties.Settings.Default,
            SettingKey = nameof(Properties.Settings.TaskPaneUiSettings2)
        };
    }
}
