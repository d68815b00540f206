/*
 * Window for UniformFontViewModel that implements IMvxOverridePresentationAttribute, so MvvmCross
 * uses this class's own presentation attribute and opens the view as a modal Metro window.
 */
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformFont.Views
{
    public partial class UniformFontView : Theme.Extensions.Mvx.Views.MetroMvxWindow<ViewModels.UniformFontViewModel>, IMvxOverridePresentationAttribute
    {
        public UniformFontView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for each navigation request, ignores the request's contents and returns a new
        /// attribute with Modal set every time.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) =>
            new Theme.Extensions.Mvx.Presenters.Attributes.MetroMvxWindowPresentationAttribute()
            {
                Modal = true
            };
    }
}
