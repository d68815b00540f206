/*
 * Code-behind for the smart-select window, a themed window typed to SmartSelectViewModel, which
 * tells MvvmCross how to present it instead of relying on attributes.
 */
using garriTra.Plugins.SmartSelect.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.SmartSelect.Views
{
    public partial class SmartSelectView : MetroMvxWindow<SmartSelectViewModel>, IMvxOverridePresentationAttribute
    {
        public SmartSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores the request and builds a new attribute with the Application domain on every
        /// call, so all navigations present this view the same way.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) =>
            new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.Application
            };
    }
}
