/*
 * Hosts ZoomItViewModel in a MetroMvxWindow and picks its own presentation. MvvmCross asks
 * PresentationAttribute for each request, and the view answers with a window attribute in the
 * document-window domain.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// Interaction logic for ZoomItView.xaml
    /// </summary>
    public partial class ZoomItView : MetroMvxWindow<ZoomItViewModel>, IMvxOverridePresentationAttribute
    {
        public ZoomItView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, so every navigation to this view model gets the same
        /// document-window presentation.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attribute = new MetroMvxWindowPresentationAttribute();
            attribute.Domain = MetroMvxWindowDomain.DocumentWindow;
            return attribute;
        }
    }
}
