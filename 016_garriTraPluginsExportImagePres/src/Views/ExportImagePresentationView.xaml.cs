using garriTra.Plugins.ExportImagePres.ViewModels;
using garriTra.Theme.Core.Controls.Windows;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;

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
        /// Overrides the presenter's default attribute so this window always opens modally, keeping
        /// the active presentation from changing while an export is set up or running.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = true
            };
        }
    }
}
