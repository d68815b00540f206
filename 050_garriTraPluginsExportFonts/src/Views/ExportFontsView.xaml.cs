using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.ExportFonts.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows.Interop;

namespace garriTra.Plugins.ExportFonts.Views
{
    public partial class ExportFontsView : MetroMvxWindow<ExportFontsViewModel>, IMvxOverridePresentationAttribute
    {
        public ExportFontsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Overrides the attribute-based presentation so every navigation to this view opens it as
        /// a modal window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var presentationAttribute = new MetroMvxWindowPresentationAttribute();
            // Modal blocks the presentation while exporting; Terminate still closes these windows
            // through CloseAll.
            presentationAttribute.Modal = true;
            return presentationAttribute;
        }
    }
}
