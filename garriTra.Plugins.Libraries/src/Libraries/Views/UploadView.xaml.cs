/*
 * Code-behind for a WPF window typed to UploadsViewModel. Its constructor loads the XAML markup,
 * and the override hook tells the MvvmCross presenter how to present the window.
 */
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Views
{
    /// <summary>
    /// UploadView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadView : MetroMvxWindow<UploadsViewModel>, IMvxOverridePresentationAttribute
    {
        public UploadView()
        {
            InitializeComponent();
        }

        #region Implementation of IMvxOverridePresentationAttribute

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // A new attribute is built on every call, without reading the request, and Modal is
            // explicitly set to false.
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = false
            };
        }
        #endregion
    }
}
