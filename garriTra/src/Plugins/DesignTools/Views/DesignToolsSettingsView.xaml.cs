/*
 * Code-behind for a Metro-styled window bound to DesignToolsSettingsViewModel. Because it
 * implements IMvxOverridePresentationAttribute, it chooses its own presentation, which MvvmCross
 * uses in place of the default, and it builds a fresh attribute for each request.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.DesignTools.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.DesignTools.Views
{
    public partial class DesignToolsSettingsView : MetroMvxWindow<DesignToolsSettingsViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Only loads the layout generated from the matching XAML file; no other setup happens
        /// here.
        /// </summary>
        public DesignToolsSettingsView() => InitializeComponent();

        /// <summary>
        /// Overrides the default presentation so this settings view opens as a document window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) => 
            new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.DocumentWindow };
    }
}
