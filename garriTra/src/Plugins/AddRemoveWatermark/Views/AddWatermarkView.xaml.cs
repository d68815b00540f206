/*
 * Code-behind for a MetroMvxView, which is a view rather than a window, that loads its XAML.
 * Whatever request it is shown for, it reports a window presentation attribute in the
 * DocumentWindow domain.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using System.Windows;

namespace garriTra.Plugins.AddRemoveWatermark.Views
{
    /// <summary>
    /// AddWatermarkView.xaml 的交互逻辑
    /// </summary>
    public partial class AddWatermarkView : MetroMvxView, IMvxOverridePresentationAttribute
    {
        public AddWatermarkView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Returns a new attribute on each call and never reads the request.
            return new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.DocumentWindow };
        }
    }
}
