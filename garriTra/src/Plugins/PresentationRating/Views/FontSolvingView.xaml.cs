using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// 字体修复: the page the check's solve command opens.
    /// </summary>
    public partial class FontSolvingView : MetroMvxWindow<FontSolvingViewModel>
    {
        public FontSolvingView()
        {
            InitializeComponent();
        }
    }
}
