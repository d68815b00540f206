/*
 * Code-behind for the window that hosts CropPicturesViewModel.
 */
using garriTra.Plugins.CropPictures.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CropPictures.Views
{
    /// <summary>
    /// Interaction logic for CropPicturesView.xaml
    /// </summary>
    public partial class CropPicturesView : MetroMvxWindow<CropPicturesViewModel>, IMvxOverridePresentationAttribute
    {
        public CropPicturesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The MvvmCross presenter calls this instead of reading attributes. It ignores the request
        /// and returns a new non-modal window attribute each time.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return (new MetroMvxWindowPresentationAttribute()
            {
                Modal = false
            });
        }
    }
}
