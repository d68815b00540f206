/*
 * Code-behind for the web browser window: it loads its XAML and asks the presenter to show it as a
 * non-modal window.
 */
using AddinExpress.MSO;
using garriTra.Client.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views
{
    /// <summary>
    /// WebBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserView : MetroMvxWindow<WebBrowserViewModel>, IMvxOverridePresentationAttribute
    {
        public WebBrowserView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored; every navigation to this view opens a non-modal window, so
        /// several windows can stay usable together.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = false,
            };
        }
    }
}
