/*
 * Code-behind for the main uniform-color window, which supplies its own presentation attribute in
 * the document-window domain.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformColor.Views
{
    public partial class UniformColorView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public UniformColorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the replace-theme-color view, no Owner is set here, so only the domain is
        /// specified, and the request is not read.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var window = new MetroMvxWindowPresentationAttribute();
            window.Domain = MetroMvxWindowDomain.DocumentWindow;
            return window;
        }
    }
}
