/*
 * Code-behind for a WPF window typed to LibrariesFlowViewModel that loads its XAML markup and
 * tells the MvvmCross presenter which presentation attribute to apply when the view is shown.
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
    /// LibrariesView.Flow.xaml 的交互逻辑
    /// </summary>
    public partial class LibrariesFlowView : MetroMvxWindow<LibrariesFlowViewModel>, IMvxOverridePresentationAttribute
    {
        public LibrariesFlowView()
        {
            InitializeComponent();
        }

        #region Implementation of IMvxOverridePresentationAttribute

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is not read, so each navigation gets a new window attribute with default
            // settings.
            return new MetroMvxWindowPresentationAttribute();
        }

        #endregion
    }
}
