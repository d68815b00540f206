/*
 * Code-behind for the eyedropper window. It loads its XAML and overrides how MvvmCross presents
 * the view.
 */
namespace garriTra.Plugins.Eyedropper.Views;

#nullable enable

/// <summary>
/// Interaction logic for EyedropperView.xaml
/// </summary>
public partial class EyedropperView : global::garriTra.Themes.Extensions.Mvx.Views.MetroMvxWindow<ViewModels.EyedropperViewModel>, global::MvvmCross.Presenters.IMvxOverridePresentationAttribute
{
    public EyedropperView()
    {
        InitializeComponent();
    }

    public global::MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute? PresentationAttribute(global::MvvmCross.ViewModels.MvxViewModelRequest request)
    {
        // Each request gets a new attribute that tells the presenter to open this view as a metro
        // window in the application domain.
        return new global::garriTra.Themes.Extensions.Mvx.Presenters.Attributes.MetroMvxWindowPresentationAttribute { Domain = global::garriTra.Themes.Extensions.Mvx.Presenters.Attributes.MetroMvxWindowDomain.Application };
    }
}
