/*
 * Window for CircularLayoutViewModel that overrides MvvmCross presentation so the view always
 * opens as a Metro window rather than through the default attribute.
 */
using garriTra.Plugins.CircularLayout.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CircularLayout.Views
{
    public partial class CircularLayoutView : MetroMvxWindow<CircularLayoutViewModel>, IMvxOverridePresentationAttribute
    {
        public CircularLayoutView() { InitializeComponent(); }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attribute = new MetroMvxWindowPresentationAttribute();

            // Non-modal, so the window does not block interaction with the rest of the host
            // application while open.
            attribute.Modal = false;

            return attribute;
        }
    }
}
