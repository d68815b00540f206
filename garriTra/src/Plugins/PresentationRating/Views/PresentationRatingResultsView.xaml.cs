/*
 * Code-behind for the results page view. InitializeComponent, generated from the markup, builds
 * the control from its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// PresentationRatingResultsView.xaml 的交互逻辑
    /// </summary>
    public partial class PresentationRatingResultsView : UserControl
    {
        public PresentationRatingResultsView()
        {
            InitializeComponent();
        }
    }
}
