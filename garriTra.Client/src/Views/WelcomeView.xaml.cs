/*
 * Code-behind for the welcome window, which derives from MvvmCross's own MvxWindow rather than the
 * themed window used by the other views here.
 */
using AddinExpress.MSO;
using garriTra.Client.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views
{
    /// <summary>
    /// WelcomeView.xaml 的交互逻辑
    /// </summary>
    public partial class WelcomeView : MvxWindow<WelcomeViewModel>, IMvxOverridePresentationAttribute
    {
        public WelcomeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Even though the base type differs, the method returns the themed window presentation
        /// attribute with Modal = true, so the window is shown as a modal dialog.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = true,
            };
        }
    }
}
