/*
 * Code-behind for the ScaleTime window. It ignores the navigation request and always asks
 * MvvmCross to present the view as a Metro window in the document-window domain.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
namespace garriTra.Plugins.ScaleTime.Views {
    public partial class ScaleTimeView : MetroMvxWindow, IMvxOverridePresentationAttribute {
        public ScaleTimeView() => InitializeComponent();
        public MvxBasePresentationAttribute PresentationAttribute( MvxViewModelRequest request ) => new MetroMvxWindowPresentationAttribute() { Domain = MetroMvxWindowDomain.DocumentWindow };
    }
}
