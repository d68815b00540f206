/*
 * Code-behind for the feedback window: it loads its XAML and is the only one of these windows
 * besides WelcomeView that asks to be shown modally.
 */
using AddinExpress.MSO;
using garriTra.Client.ViewModels;
using garriTra.Core;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MvvmCross.Binding.BindingContext;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views
{
    /// <summary>
    /// FeedbackView.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackView : MetroMvxWindow<FeedbackViewModel>, IMvxOverridePresentationAttribute
    {
        public FeedbackView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The request is ignored; Modal = true makes the presenter show the window as a modal
        /// dialog, so its owner cannot be used until it closes.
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
