/*
 * Code-behind for the tool window the plugin opens and closes through the host; it only loads
 * XAML.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.FileAnalytics.Windows
{
    /// <summary>
    /// FileAnalyticsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FileAnalyticsWindow : MetroToolWindow
    {
        public FileAnalyticsWindow()
        {
            InitializeComponent ();
        }
    }
}
