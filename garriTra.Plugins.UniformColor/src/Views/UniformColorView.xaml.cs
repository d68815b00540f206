/*
 * Code-behind for the window bound to UniformColorViewModel, overriding its presentation so that
 * every navigation request opens it as a modal window.
 */
namespace garriTra.Plugins.UniformColor.Views
{
    using garriTra.Plugins.UniformColor.ViewModels;
    using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
    using garriTra.Theme.Extensions.Mvx.Views;
    using MvvmCross.Platforms.Wpf.Presenters.Attributes;
    using MvvmCross.Presenters;
    using MvvmCross.Presenters.Attributes;
    using MvvmCross.ViewModels;

    public partial class UniformColorView : MetroMvxWindow<UniformColorViewModel>, IMvxOverridePresentationAttribute
    {
        public UniformColorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a fresh attribute for each request without reading the request itself.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attribute = new MetroMvxWindowPresentationAttribute();
            ((MvxWindowPresentationAttribute)attribute).Modal = true;
            // No Owner is set here, unlike the replace-theme-color dialog, so this window is not
            // tied to another view type.
            return attribute;
        }
    }
}
