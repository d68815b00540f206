/*
 * Code-behind for the settings window. InitializeComponent builds the XAML content, and
 * PresentationAttribute tells the MvvmCross presenter to show this view as a modal Metro window.
 */
using System.Windows.Controls;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.CountDown.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using System.Windows;

namespace garriTra.Plugins.CountDown.Views {
    public partial class CountDownSettingsView : MetroMvxWindow<CountDownSettingsViewModel>, IMvxOverridePresentationAttribute {

        public CountDownSettingsView() {
            InitializeComponent();
        }
        
        /// <summary>
        /// 声明容器出现时的属性
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) {
            // A new attribute is built for each request, and the request argument is ignored, so
            // every navigation here opens modally.
            var result = new MetroMvxWindowPresentationAttribute {
                Modal = true,
            };
            return result;
        }
    }
}
