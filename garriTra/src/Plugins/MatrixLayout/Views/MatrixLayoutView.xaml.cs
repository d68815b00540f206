/*
 * Code-behind for the matrix layout window. It overrides the MvvmCross presentation so that this
 * view opens as a MetroMvxWindow in the Application domain.
 */
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using System.Windows;
using System.Windows.Controls;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;

namespace garriTra.Plugins.MatrixLayout.Views
{
    public partial class MatrixLayoutView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public MatrixLayoutView() => InitializeComponent();
        
        /// <summary>
        /// The request is ignored, so every navigation to this view gets the same
        /// Application-domain attribute.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request) =>
            new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.Application
            };
    }
}
