using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 版式: opened by the layout check's solve command.
    /// </summary>
    public class LayoutViewModel : MetroFuncDialogModel
    {
        public LayoutViewModel()
        {
            Title = "版式";
        }
    }
}
