/*
 * Code-behind for the scale-time window, a Metro-styled MvvmCross window bound to
 * ScaleTimeViewModel that picks its own presentation, so every navigation request shows it as a
 * modal window.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.ScaleTime.ViewModels;

namespace garriTra.Plugins.ScaleTime.Views
{
    /// <summary>
    /// ScaleTimeView.xaml 的交互逻辑
    /// </summary>
    public partial class ScaleTimeView : MetroMvxWindow<ScaleTimeViewModel>, IMvxOverridePresentationAttribute
    {
        public ScaleTimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called by the presenter instead of reading class-level attributes; the request is not
        /// inspected.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute { Modal = true };
        }
    }
}
