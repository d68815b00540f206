/*
 * Builds the countdown window for CountDownViewModel and overrides how MvvmCross presents it,
 * asking for a non-modal window with manual startup placement.
 */
using garriTra.Plugins.CountDown.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;

namespace garriTra.Plugins.CountDown.Views
{
    /// <summary>
    /// CountDownView.xaml 的交互逻辑
    /// </summary>
    public partial class CountDownView : MetroMvxWindow<CountDownViewModel>, IMvxOverridePresentationAttribute
    {
        public CountDownView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, so every showing gets a fresh attribute with the same settings.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var att = new MetroMvxWindowPresentationAttribute();
            ((MvxWindowPresentationAttribute)att).Modal = false;
            // With Manual, WPF places the window at its Left and Top values instead of centering
            // it.
            att.WindowStartupLocation = WindowStartupLocation.Manual;
            return att;
        }
    }
}
