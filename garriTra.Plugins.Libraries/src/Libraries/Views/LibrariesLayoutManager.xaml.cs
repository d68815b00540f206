/*
 * Code-behind for the themed window of LibrariesLayoutManagerViewModel, the singleton that the
 * plugin shows from ribbon clicks.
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
    /// LibrariesLayoutManager.xaml 的交互逻辑
    /// </summary>
    public partial class LibrariesLayoutManager : MetroMvxWindow<LibrariesLayoutManagerViewModel>,IMvxOverridePresentationAttribute
    {
        public LibrariesLayoutManager()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, and a default window attribute is returned for every
            // presentation.
            return new MetroMvxWindowPresentationAttribute(){  };
        }
    }
}
