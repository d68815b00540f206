/*
 * Code-behind for a WPF window typed to PreviewViewModel. Its constructor loads the XAML markup,
 * and the override hook gives the MvvmCross presenter a window presentation attribute.
 */
using System.Windows;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels;
using MahApps.Metro.Controls;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Views
{
    /// <summary>
    /// PreviewView.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewView : MetroMvxWindow<PreviewViewModel>, IMvxOverridePresentationAttribute
    {
        public PreviewView()
        {
            InitializeComponent();
        }

        #region Implementation of IMvxOverridePresentationAttribute

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request argument is ignored, so every call returns a fresh attribute with its
            // default settings and no properties set.
            return new MetroMvxWindowPresentationAttribute();
        }
        #endregion
    }
}
