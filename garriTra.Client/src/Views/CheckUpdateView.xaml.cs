/*
 * Code-behind for the check-update window, which the about view model opens either on demand or by
 * itself when a newer version is found.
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
    /// CheckUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class CheckUpdateView : MetroMvxWindow<CheckUpdateViewModel>, IMvxOverridePresentationAttribute
    {
        public CheckUpdateView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored; the window is always shown non-modal, so the about window stays
        /// usable while updates are checked.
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
