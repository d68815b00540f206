/*
 * Code-behind for the join-images window, which MetroMvxWindow binds to JoinImagesViewModel. It
 * overrides the presenter's attribute choice.
 */
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.JoinImages.ViewModels;

using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.JoinImages.Views
{
    public partial class JoinImagesView : MetroMvxWindow<JoinImagesViewModel>, IMvxOverridePresentationAttribute
    {
        public JoinImagesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, so every navigation to this view opens it as a modal window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute { Modal = true };
        }
    }
}
