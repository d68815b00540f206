/*
 * Window for the uniform-font view model that replaces MvvmCross's usual presentation lookup, so
 * the view always opens in the document window domain.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformFont.Views
{
    public partial class UniformFontView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public UniformFontView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is never inspected, and a new attribute is built on each call.
            return new MetroMvxWindowPresentationAttribute() {Domain =  MetroMvxWindowDomain.DocumentWindow};
        }

    }
}
