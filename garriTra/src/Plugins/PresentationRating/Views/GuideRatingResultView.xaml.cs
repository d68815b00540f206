using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// 参考线: the page the check's solve command opens.
    /// </summary>
    public partial class GuideRatingResultView : MetroMvxWindow<GuideRatingResultViewModel>
    {
        public GuideRatingResultView()
        {
            InitializeComponent();
        }
    }
}
