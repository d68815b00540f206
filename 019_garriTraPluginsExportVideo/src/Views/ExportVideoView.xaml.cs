using System.Windows;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.ExportVideo.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ExportVideo.Views
{
    public partial class ExportVideoView : MetroMvxWindow<ExportVideoViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Standard view constructor; the view model is supplied by the MvvmCross window base.
        /// </summary>
        public ExportVideoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forces this window to open modally, so the deck cannot be edited while an export is
        /// being configured or rendered.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = true
            };
        }
    }
}
