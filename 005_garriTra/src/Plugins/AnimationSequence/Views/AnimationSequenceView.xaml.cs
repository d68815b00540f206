using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// AnimationSequenceView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationSequenceView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public AnimationSequenceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the default presentation so this window is bound to the current document
        /// window rather than shared across documents.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // A new attribute is built on every request, so each navigation gets its own
            // document-scoped window.
            return new MetroMvxWindowPresentationAttribute()
            {
                WindowDomain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
