/*
 * Code-behind for the about window: it loads its XAML and tells the presenter to show the window
 * without blocking other windows.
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
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views
{
    /// <summary>
    /// AboutView.xaml 的交互逻辑
    /// </summary>
    public partial class AboutView : MetroMvxWindow<AboutViewModel>, IMvxOverridePresentationAttribute
    {
        public AboutView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The presenter calls this for each navigation request; the request is ignored and the
        /// answer is always a non-modal window.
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
