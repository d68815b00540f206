/*
 * Code-behind for the scanning-state view. InitializeComponent loads the layout defined in its
 * XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// 扫描构建中
    /// </summary>
    public partial class PresentationRatingScannedView : UserControl
    {
        public PresentationRatingScannedView()
        {
            InitializeComponent();
        }
    }
}
