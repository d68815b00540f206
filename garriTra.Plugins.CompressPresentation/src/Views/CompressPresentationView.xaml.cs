/*
 * Code-behind for the window bound to CompressPresentationViewModel. Because it implements
 * IMvxOverridePresentationAttribute, MvvmCross asks this view for its presentation attribute, and
 * the view makes the window open modally.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Plugins.CompressPresentation.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CompressPresentation.Views
{
    /// <summary>
    /// CompressPresentationView.xaml 的交互逻辑
    /// </summary>
    public partial class CompressPresentationView : MetroMvxWindow<CompressPresentationViewModel>, IMvxOverridePresentationAttribute
    {
        public CompressPresentationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored, and a new modal attribute is built for each navigation.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attr = new MetroMvxWindowPresentationAttribute();
            attr.Modal = true;
            return attr;
        }
    }
}
