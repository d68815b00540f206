/*
 * Code-behind for the notification bulletin window, shown non-modal and placed by its own
 * coordinates rather than centred.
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
    /// NotificationBulletinView.xaml 的交互逻辑
    /// </summary>
    public partial class NotificationBulletinView : MetroMvxWindow<NotificationBulletinViewModel>, IMvxOverridePresentationAttribute
    {
        public NotificationBulletinView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With WindowStartupLocation.Manual, WPF positions the window from its Left and Top values
        /// instead of centring it on the screen or its owner.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = false,
                WindowStartupLocation = WindowStartupLocation.Manual,
            };
        }
    }
}
