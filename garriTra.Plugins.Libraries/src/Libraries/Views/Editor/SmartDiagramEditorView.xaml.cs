/*
 * Code-behind for the window bound to `SmartDiagramEditorViewModel`. It loads its XAML and
 * overrides how the presenter shows it, so it always opens as a non-modal window.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels.Editor;

namespace garriTra.Plugins.Libraries.Views.Editor
{
    /// <summary>
    /// SmartDiagramEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramEditorView : MetroMvxWindow<SmartDiagramEditorViewModel>, IMvxOverridePresentationAttribute
    {
        public SmartDiagramEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The presenter asks for this per request; the request is ignored and every open is
        /// non-modal.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute {Modal = false};
        }
    }
}
