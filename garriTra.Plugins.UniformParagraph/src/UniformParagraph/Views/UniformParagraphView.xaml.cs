/*
 * Window for the uniform-paragraph view model that overrides MvvmCross presentation so it opens as
 * a modal MetroMvxWindow.
 */
using garriTra.Plugins.UniformParagraph.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformParagraph.Views
{
    /// <summary>
    /// UniformParagraphView.xaml 的交互逻辑
    /// </summary>
    public partial class UniformParagraphView : MetroMvxWindow<UniformParagraphViewModel>, IMvxOverridePresentationAttribute
    {
        public UniformParagraphView()
        {
            this.InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attr = new MetroMvxWindowPresentationAttribute();
            ((MvxWindowPresentationAttribute)attr).Modal = true;
            return attr;
        }
    }
}
