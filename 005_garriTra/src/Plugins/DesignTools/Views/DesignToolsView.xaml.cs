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
        public DesignToolsView() => InitializeComponent();

        /// <summary>
        /// Presents the view as a task pane; the name identifies the pane.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) => new MetroMvxTaskPanePresentationAttribute
        {
            MinWidth = 260,
            Width = 180,
            MinHeight = 130,
            Height = 160,
            Title = Properties.Resources.RibbonTaskPanelTitle,
            Name = nameof(DesignToolsView)
        };
    }
}
