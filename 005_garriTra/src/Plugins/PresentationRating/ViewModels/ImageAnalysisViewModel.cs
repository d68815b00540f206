using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 图片分析: opened by the image check's solve command. Its screen is not in the tree.
    /// </summary>
    public class ImageAnalysisViewModel : MetroFuncDialogModel
    {
    }
}
