/*
 * Code-behind for the default page view. InitializeComponent, generated from the markup, builds
 * the control from its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.PresentationRating.Views
{
    /// <summary>
    /// PresentationRatingDefaultView.xaml 的交互逻辑
    /// </summary>
    public partial class PresentationRatingDefaultView : UserControl
    {
        public PresentationRatingDefaultView()
        {
            InitializeComponent();
        }
    }
}
