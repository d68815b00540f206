/*
 * Code-behind for the window bound to ReplaceThemeColorViewModel, which supplies its own
 * presentation so that it opens modally as a dialog owned by the uniform-color window.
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

    public partial class ReplaceThemeColorView : MetroMvxWindow<ReplaceThemeColorViewModel>, IMvxOverridePresentationAttribute
    {
        public ReplaceThemeColorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called by the presenter for each navigation request; the request is not read, and a new
        /// attribute is built each time.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var attribute = new MetroMvxWindowPresentationAttribute();
            ((MvxWindowPresentationAttribute)attribute).Modal = true;
            // Setting Owner to the uniform-color view type presents this dialog over that window.
            attribute.Owner = typeof(UniformColor.Views.UniformColorView);
            return attribute;
        }
    }
}
