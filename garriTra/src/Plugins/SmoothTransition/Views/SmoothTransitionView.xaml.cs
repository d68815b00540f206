/*
 * WPF window for SmoothTransitionViewModel. It overrides MvvmCross presentation so that the
 * presenter opens it as a document window.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.SmoothTransition.Views
{
    /// <summary>
    /// 平滑过渡主窗口视图
    /// </summary>
    public partial class SmoothTransitionView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public SmoothTransitionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, so every navigation to this view gets the same DocumentWindow
        /// domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
