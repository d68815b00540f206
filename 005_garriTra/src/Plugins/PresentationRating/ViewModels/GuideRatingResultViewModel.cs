using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 参考线: opened by the guide check's solve command. Its screen is not in the tree.
    /// </summary>
    public class GuideRatingResultViewModel : MetroFuncDialogModel
    {
    }
}
