using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// 版式: the page the check's solve command opens.
    /// </summary>
    public partial class LayoutView : MetroMvxWindow<LayoutViewModel>
    {
        public LayoutView()
        {
            InitializeComponent();
        }
    }
}
