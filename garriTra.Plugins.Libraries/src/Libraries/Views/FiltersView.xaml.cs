/*
 * Code-behind for a themed MvvmCross window bound to FiltersViewModel. It implements
 * IMvxOverridePresentationAttribute, so the presenter uses the attribute returned here.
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
    /// FiltersView.xaml 的交互逻辑
    /// </summary>
    public partial class FiltersView : MetroMvxWindow<FiltersViewModel>,IMvxOverridePresentationAttribute
    {
        public FiltersView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is not read, so every presentation gets a default-configured window
            // attribute.
            return new MetroMvxWindowPresentationAttribute(){  };
        }
    }
}
