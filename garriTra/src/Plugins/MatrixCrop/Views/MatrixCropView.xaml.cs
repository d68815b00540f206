using System.Windows.Controls;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.MatrixCrop.Views
{
    /// <summary>
    /// Interaktionslogik für MatrixCropView.xaml
    /// </summary>
    public partial class MatrixCropView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public MatrixCropView()
        {
            // Builds the window from its XAML layout.
            InitializeComponent();
        }

        /// <summary>
        /// MvvmCross asks the view for this attribute instead of reading a class attribute, so
        /// every request opens the window in the application domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.Application };
        }
    }
}
