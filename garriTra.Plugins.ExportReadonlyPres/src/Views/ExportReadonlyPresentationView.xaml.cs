/*
 * WPF window for the export dialog, typed to its view model. By overriding the presentation
 * attribute, it always opens through the theme's window presenter as a modal window.
 */
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using System.Windows;
using System.Windows.Controls;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MetroMvxWindowPresentationAttribute = garriTra.Theme.Extensions.Mvx.Presenters.Attributes.MetroMvxWindowPresentationAttribute;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;

namespace garriTra.Plugins.ExportReadonlyPres.Views
{
    /// <summary>
    /// ExportReadonlyPresentationView.xaml 的交互逻辑
    /// </summary>
    public partial class ExportReadonlyPresentationView : MetroMvxWindow<ExportReadonlyPresentationViewModel>, IMvxOverridePresentationAttribute
    {
        public ExportReadonlyPresentationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MvvmCross asks for this on each navigation request and uses the returned attribute in
        /// place of any attribute declared on the class; the request itself is not consulted.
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
