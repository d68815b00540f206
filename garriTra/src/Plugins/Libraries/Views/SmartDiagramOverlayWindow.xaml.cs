/*
 * A window for the overlay view model that MvvmCross shows using the presentation settings
 * returned here instead of any attribute-based ones, placing it in the application domain with a
 * manually set position.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Themes.Extensions.Mvx;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Views
{
    public partial class SmartDiagramOverlayWindow : MetroMvxWindow<SmartDiagramOverlayViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// With Manual startup, WPF does not centre the window and uses its own Left and Top values
        /// instead.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Shown in the application domain, unlike the editor, which is tied to the document.
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain          = MetroMvxWindowDomain.Application,
                WindowStartupLocation = WindowStartupLocation.Manual,
            };
        }

        public SmartDiagramOverlayWindow() {
            this.InitializeComponent();
        }
    }
}
