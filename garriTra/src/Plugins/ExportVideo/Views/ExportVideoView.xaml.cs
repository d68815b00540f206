/*
 * WPF window for the export view model. Implementing IMvxOverridePresentationAttribute lets the
 * view choose its own presentation instead of the presenter's default.
 */
using System.Windows;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.ExportVideo.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ExportVideo.Views
{
    public partial class ExportVideoView : MetroMvxWindow<ExportVideoViewModel>, IMvxOverridePresentationAttribute
    {
        public ExportVideoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the export window on the presentation's document window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is not consulted, so every navigation gets the same DocumentWindow
            // attribute.
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
