using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;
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
        /// The presenter asks for this in place of any declared attribute. The window belongs to the
        /// document window it was opened from.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
