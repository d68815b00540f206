using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 参考线: opened by the guide check's solve command.
    /// </summary>
    public class GuideRatingResultViewModel : MetroFuncDialogModel
    {
        public GuideRatingResultViewModel()
        {
            Title = "参考线";
        }
    }
}
