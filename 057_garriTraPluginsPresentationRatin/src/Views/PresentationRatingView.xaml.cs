using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.PresentationRating.Views
{
    public partial class PresentationRatingView : MetroMvxWindow<PresentationRatingViewModel>, MvvmCross.Presenters.IMvxOverridePresentationAttribute
    {
        public PresentationRatingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The presenter asks for this in place of any declared attribute. It always opens the
        /// window modally, which blocks the rest of PowerPoint until the window closes.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = true
            };
        }
    }
}
