/*
 * View for RemoveWatermarkViewModel, built like AddWatermarkView. It derives from MetroMvxView,
 * and its PresentationAttribute override tells MvvmCross to place it in a modal Metro window.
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
    /// RemoveWatermarkView.xaml 的交互逻辑
    /// </summary>
    public partial class RemoveWatermarkView : MetroMvxView<RemoveWatermarkViewModel>, IMvxOverridePresentationAttribute
    {
        public RemoveWatermarkView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The same modal attribute is returned for every request, since the request is not
        /// inspected.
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
