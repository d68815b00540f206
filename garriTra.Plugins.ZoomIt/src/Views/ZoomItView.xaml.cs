/*
 * Window for ZoomItViewModel, the dialog that hosts the setup steps. It overrides the MvvmCross
 * presentation choice, so navigating to this view model always opens it as a modal window.
 */
using System.Windows;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// ZoomItView.xaml 的交互逻辑
    /// </summary>
    public partial class ZoomItView : MetroMvxWindow<ZoomItViewModel>, IMvxOverridePresentationAttribute
    {
        public ZoomItView()
        {
            this.InitializeComponent();
        }

        #region Implementation of IMvxOverridePresentationAttribute

        /// <summary>
        /// The request is not inspected, and every call returns a new attribute with Modal set.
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
