/*
 * Code-behind for the themed window bound to LibrariesFullViewModel. Navigation to that view model
 * is intercepted by the plugin, which may cancel it in favour of the layout manager.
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
    /// LibrariesView.Full.xaml 的交互逻辑
    /// </summary>
    public partial class LibrariesFullView : MetroMvxWindow<LibrariesFullViewModel>,IMvxOverridePresentationAttribute
    {
        public LibrariesFullView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, and a new default window attribute is returned for every
            // presentation.
            return new MetroMvxWindowPresentationAttribute(){  };
        }
    }
}
