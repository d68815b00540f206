/*
 * Gives the eyedropper view model its WPF window and tells the MvvmCross presenter how to show it.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.Eyedropper.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;

namespace garriTra.Plugins.Eyedropper.Views
{
    public partial class EyedropperView : MetroMvxWindow<EyedropperViewModel>, IMvxOverridePresentationAttribute
    {
        public EyedropperView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called for each presentation request. Modal is false, so PowerPoint stays usable and new
        /// selections keep reaching the view model while the window is open.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = false
            };
        }
    }
}
