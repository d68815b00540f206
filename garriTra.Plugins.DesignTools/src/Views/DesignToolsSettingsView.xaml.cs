/*
 * Code-behind for the settings window, whose view model is DesignToolsSettingsViewModel. Plugin
 * opens it from the settings ribbon button, and the presentation override below makes it appear as
 * a modal window.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.DesignTools.ViewModels;

namespace garriTra.Plugins.DesignTools.Views
{
    /// <summary>
    /// DesignToolsSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class DesignToolsSettingsView : MetroMvxWindow<DesignToolsSettingsViewModel>, IMvxOverridePresentationAttribute
    {
        public DesignToolsSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores the request and always returns a modal window attribute, so the window opens
        /// modal however navigation reaches it.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = true
            };
        }
    }
}
