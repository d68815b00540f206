/*
 * Defines the tween window and sets how MvvmCross presents it in code, rather than through an
 * attribute on the class.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.Tween.Views
{
    /// <summary>
    /// TweenView.xaml 的交互逻辑
    /// </summary>
    public partial class TweenView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public TweenView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for each navigation request; it ignores the request and returns a new attribute
        /// targeting the document-window domain every time.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attribute = new MetroMvxWindowPresentationAttribute();
            attribute.Domain = MetroMvxWindowDomain.DocumentWindow;

            return attribute;
        }
    }
}
