/*
 * Code-behind for the window bound to `SmartDiagramOverlayViewModel`. It loads its XAML and tells
 * the presenter to show it non-modally with a manual startup location.
 */
using System.Windows;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels.Editor;

namespace garriTra.Plugins.Libraries.Views.Editor
{
    /// <summary>
    /// SmartDiagramOverlayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramOverlayWindow : MetroMvxWindow<SmartDiagramOverlayViewModel>, IMvxOverridePresentationAttribute
    {

        public SmartDiagramOverlayWindow()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request)
        {
            // Manual startup location makes the window take its position from its `Left` and `Top`
            // values instead of being placed automatically.
            return new MetroMvxWindowPresentationAttribute { Modal = false, WindowStartupLocation = WindowStartupLocation.Manual };
        }
    }
}
