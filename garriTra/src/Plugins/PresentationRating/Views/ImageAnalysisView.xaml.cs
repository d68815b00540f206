using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// 图片分析: the page the check's solve command opens.
    /// </summary>
    public partial class ImageAnalysisView : MetroMvxWindow<ImageAnalysisViewModel>
    {
        public ImageAnalysisView()
        {
            InitializeComponent();
        }
    }
}
