/*
 * Window code-behind for the matrix layout view model, bound to it through the generic window base
 * class.
 */
using System.Windows;
using garriTra.Plugins.MatrixLayout.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.MatrixLayout.Views
{
    public partial class MatrixLayoutView : MetroMvxWindow<MatrixLayoutViewModel>, IMvxOverridePresentationAttribute
    {
        public MatrixLayoutView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the same attribute for every request, ignoring its contents, so the window
        /// always opens non-modal and other windows stay usable while it is shown.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = false
            };
        }
    }
}
