/*
 * Code-behind for the WPF window hosting the color scheme editor; it builds the XAML content and
 * tells the MvvmCross presenter how to show the window.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;

namespace garriTra.Plugins.Libraries.Views.Editor
{
    /// <summary>
    /// ColorSchemeEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorSchemeEditorView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public ColorSchemeEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores the request and returns a new attribute placing the window in the Application
        /// domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.Application
            };
        }
    }
}
