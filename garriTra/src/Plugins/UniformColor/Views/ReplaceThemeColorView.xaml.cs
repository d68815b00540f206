/*
 * Code-behind for a MetroMvxWindow that supplies its own presentation attribute, placing it in the
 * document-window domain with UniformColorViewModel named as its owner.
 */
using garriTra.Plugins.UniformColor.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformColor.Views
{
    public partial class ReplaceThemeColorView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public ReplaceThemeColorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new attribute on every call and does not read the request.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var window = new MetroMvxWindowPresentationAttribute();
            window.Domain = MetroMvxWindowDomain.DocumentWindow;
            // The owner is given as a view model type, not as a window instance.
            window.Owner = typeof(UniformColorViewModel);
            return window;
        }
    }
}
