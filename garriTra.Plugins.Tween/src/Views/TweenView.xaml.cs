/*
 * Shows TweenViewModel in a Metro-styled window. Its presentation attribute override makes every
 * request open the window as a modal dialog, whatever attribute the request carries.
 */
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Tween.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Tween.Views
{
    public partial class TweenView : MetroMvxWindow<TweenViewModel>, IMvxOverridePresentationAttribute
    {
        public TweenView()
        {
            InitializeComponent();
        }

        #region Implementation of IMvxOverridePresentationAttribute

        /// <summary>
        /// Ignores the request and always returns a modal window attribute.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
            => new MetroMvxWindowPresentationAttribute { Modal = true };

        #endregion
    }
}
