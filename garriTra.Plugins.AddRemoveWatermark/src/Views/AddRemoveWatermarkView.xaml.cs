/*
 * Window shown for AddRemoveWatermarkViewModel, the view model the ribbon button navigates to. It
 * implements IMvxOverridePresentationAttribute, so MvvmCross asks PresentationAttribute how to
 * present it instead of reading attributes on the class.
 */
using garriTra.Plugins.AddRemoveWatermark.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;

namespace garriTra.Plugins.AddRemoveWatermark.Views
{
    /// <summary>
    /// AddRemoveWatermarkView.xaml 的交互逻辑
    /// </summary>
    public partial class AddRemoveWatermarkView : MetroMvxWindow<AddRemoveWatermarkViewModel>, IMvxOverridePresentationAttribute
    {
        public AddRemoveWatermarkView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is not read, so every navigation here gets the same modal Metro window
        /// setting.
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
