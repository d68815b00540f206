/*
 * A user control that hosts one element in its template's PART_Content and swaps it through
 * SetContent.
 */
using System.Windows;
using System.Windows.Controls;
using Control = System.Windows.Controls.UserControl;

namespace garriTra.Themes.Extensions.Controls
{
    /// <summary>
    /// Interaction logic for TaskPaneHost.xaml
    /// </summary>
    public partial class TaskPaneHost : Control
    {
        public TaskPaneHost()
        {
            InitializeComponent();
        }

        public void SetContent(UIElement element)
        {
            // VerifyAccess throws unless the caller is on this control's dispatcher thread, so the
            // Invoke below runs synchronously.
            Dispatcher.VerifyAccess();
            Dispatcher.Invoke(() => PART_Content.Content = element);
        }
    }
}
