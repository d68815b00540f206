/*
 * Code-behind for the tween control; it turns mouse-wheel input on a ScrollViewer into horizontal
 * scrolling.
 */
using System.Windows.Controls;
using System.Windows.Input;
namespace garriTra.Plugins.Animations.Views
{
    /// <summary>
    /// Interaction logic for TweenView.xaml
    /// </summary>
    public partial class TweenView : UserControl
    {
        public TweenView()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer == null) return;
            // Wheel-up gives a positive Delta, usually 120, so the view moves left. Marking the
            // event handled stops the default vertical scroll.
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
