using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 字体修复: opened by the font check's solve command.
    /// </summary>
    public class FontSolvingViewModel : MetroFuncDialogModel
    {
        public FontSolvingViewModel()
        {
            Title = "字体修复";
        }
    }
}
