/*
 * Code-behind for the smooth transition window, bound to SmoothTransitionViewModel. It also
 * supplies its own presentation attribute, which MvvmCross presenters use in place of the default
 * one.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.SmoothTransition.ViewModels;

namespace garriTra.Plugins.MatrixLayout.Views
{
    /// <summary>
    /// SmoothTransitionView.xaml 的交互逻辑
    /// </summary>
    public partial class SmoothTransitionView : MetroMvxWindow<SmoothTransitionViewModel>, IMvxOverridePresentationAttribute
    {
        public SmoothTransitionView()
        {
            this.InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, so this view is always presented as a modal window.
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = true
            };
        }
    }
}
