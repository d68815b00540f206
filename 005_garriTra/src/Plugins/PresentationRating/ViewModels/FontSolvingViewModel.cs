using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 字体修复: opened by the font check's solve command. Its screen is not in the tree.
    /// </summary>
    public class FontSolvingViewModel : MetroFuncDialogModel
    {
    }
}
