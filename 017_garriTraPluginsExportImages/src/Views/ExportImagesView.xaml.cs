#region

using System.Windows.Markup;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.ExportImages.ViewModels;

#endregion

namespace garriTra.Plugins.ExportImages.Views
{
    public partial class ExportImagesView : MetroMvxWindow<ExportImagesViewModel>, IMvxOverridePresentationAttribute
    {
        #region CTor

        public ExportImagesView()
        {
            InitializeComponent();
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Forces the export window to open modally, so the presentation cannot change while slides
        /// are being exported.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = true
            };
        }

        #endregion
    }
}
