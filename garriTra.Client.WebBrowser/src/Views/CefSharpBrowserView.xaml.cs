using garriTra.Client.WebBrowser.ViewModels;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;

namespace garriTra.Client.WebBrowser.Views
{
    /// <summary>
    /// Логика взаимодействия для CefSharpBrowserView.xaml
    /// </summary>
    public partial class CefSharpBrowserView : MetroMvxWindow<CefSharpBrowserViewModel>, IMvxOverridePresentationAttribute
    {
        public CefSharpBrowserView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, so the window is presented as a modal Metro window on every
        /// navigation. This overrides the presentation attribute the presenter would otherwise use.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = true
            };
        }
    }
}
