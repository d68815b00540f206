/*
 * Window for the read-only presentation export that replaces the default presentation attribute,
 * so MvvmCross shows it as a MetroMvxWindow in the DocumentWindow domain whatever request arrives.
 */
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ExportReadonlyPres.Views
{
    public partial class ExportReadonlyPresentationView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public ExportReadonlyPresentationView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Builds a new attribute for each call and never inspects the request.
            return new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
