/*
 * Window code-behind for the join-images view model that overrides its presentation, so the window
 * always opens in the document window domain.
 */
#nullable enable
using garriTra.Plugins.JoinImages.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.JoinImages.Views;

public partial class JoinImagesView : MetroMvxWindow<JoinImagesViewModel>, IMvxOverridePresentationAttribute
{
    public JoinImagesView()
    {
        InitializeComponent();
    }

    public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
    {
        // The request is never read, so every navigation gets the same document-window placement.
        var basePresentationAttribute = new MetroMvxWindowPresentationAttribute();
        basePresentationAttribute.Domain = MetroMvxWindowDomain.DocumentWindow;
        return basePresentationAttribute;
    }
}
