using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 图片分析: opened by the image check's solve command.
    /// </summary>
    public class ImageAnalysisViewModel : MetroFuncDialogModel
    {
        public ImageAnalysisViewModel()
        {
            Title = "图片分析";
        }
    }
}
