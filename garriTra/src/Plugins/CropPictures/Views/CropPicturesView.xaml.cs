/*
 * Window for the crop-pictures view model that picks its own presentation, telling the MvvmCross
 * presenter to open it as a Metro window in the application domain.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.CropPictures.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.CropPictures.Views;

public partial class CropPicturesView : MetroMvxWindow<CropPicturesViewModel>, IMvxOverridePresentationAttribute
{
    public CropPicturesView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Used in place of any attribute declared on the class; the request is not inspected, so every
    /// request gets the same application-domain window.
    /// </summary>
    public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
    {
        return new MetroMvxWindowPresentationAttribute
        {
            Domain = MetroMvxWindowDomain.Application
        };
    }
}
