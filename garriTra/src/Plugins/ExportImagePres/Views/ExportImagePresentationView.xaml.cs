using garriTra.Plugins.ExportImagePres.ViewModels;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;

namespace garriTra.Plugins.ExportImagePres.Views
{
    public partial class ExportImagePresentationView : MetroMvxWindow<ExportImagePresentationViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// 演示窗口构造函数
        /// </summary>
        public ExportImagePresentationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the presenter's default attribute so this window always opens on the
        /// presentation's document window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
