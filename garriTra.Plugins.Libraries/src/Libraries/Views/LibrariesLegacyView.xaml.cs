/*
 * Code-behind for the themed window bound to LibrariesLegacyViewModel. It supplies its own
 * presentation attribute instead of relying on one declared on the class.
 */
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Views
{
    /// <summary>
    /// LibrariesView.Legacy.xaml 的交互逻辑
    /// </summary>
    public partial class LibrariesLegacyView : MetroMvxWindow<LibrariesLegacyViewModel>,IMvxOverridePresentationAttribute
    {
        public LibrariesLegacyView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request argument is not used, and each call returns a new default attribute.
            return new MetroMvxWindowPresentationAttribute(){  };
        }
    }
}
