/*
 * Hosts a single UI element inside the PART_Content element; SetContent must run on the control's
 * dispatcher thread, because VerifyAccess throws otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// TaskPaneHost.xaml 的交互逻辑
    /// </summary>
    public partial class TaskPaneHost : UserControl
    {
        public TaskPaneHost()
        {
            InitializeComponent();
        }

        public void SetContent(UIElement element)
        {
            this.Dispatcher.VerifyAccess();
            this.Dispatcher.Invoke(() =>
            {
                PART_Content.Content = element;
            });
        }
    }
}
