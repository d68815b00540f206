using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 版式: opened by the layout check's solve command. Its screen is not in the tree.
    /// </summary>
    public class LayoutViewModel : MetroFuncDialogModel
    {
    }
}
