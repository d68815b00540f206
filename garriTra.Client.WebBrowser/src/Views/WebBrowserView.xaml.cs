/*
 * MvvmCross window view for WebBrowserViewModel. It overrides the presenter's attribute lookup so
 * that every navigation to it opens a modal window in the Metro style.
 */
using System.Windows.Controls;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;

namespace garriTra.Client.WebBrowser.Views
{
    using ViewModels;
    using Theme.Extensions.Mvx.Presenters.Attributes;

    public partial class WebBrowserView : MvxWindow<WebBrowserViewModel>, IMvxOverridePresentationAttribute
    {
        public WebBrowserView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The presenter calls this for each navigation request; the request is ignored, and every
        /// call returns a new modal attribute.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute { Modal = true };
        }
    }
}
