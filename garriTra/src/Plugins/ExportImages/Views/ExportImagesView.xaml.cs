/*
 * Defines the window view for ExportImagesViewModel, which also supplies its own MvvmCross
 * presentation attribute so the presenter opens it in the document-window domain.
 */
#region

using System.Windows.Markup;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.ExportImages.ViewModels;

#endregion

namespace garriTra.Plugins.ExportImages.Views
{
    public partial class ExportImagesView : MetroMvxWindow<ExportImagesViewModel>, IMvxOverridePresentationAttribute
    {
        #region CTor

        public ExportImagesView()
        {
            // Loads the XAML markup; named elements from it are unset until this runs.
            InitializeComponent();
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Opens the export window on the presentation's document window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, so every navigation gets a fresh attribute with the same
            // DocumentWindow domain.
            return new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }

        #endregion
    }
}
