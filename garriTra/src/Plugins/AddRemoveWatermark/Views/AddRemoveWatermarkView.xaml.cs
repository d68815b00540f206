/*
 * Code-behind for a MetroMvxWindow that loads its XAML. It also overrides the presentation
 * attribute the MvvmCross presenter asks for, always choosing the DocumentWindow domain.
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
    /// AddRemoveWatermarkView.xaml 的交互逻辑
    /// </summary>
    public partial class AddRemoveWatermarkView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public AddRemoveWatermarkView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, and each call returns a new attribute with the same domain.
            return new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.DocumentWindow };
        }
    }
}
