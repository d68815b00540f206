/*
 * Code-behind for a WPF user control that only loads its XAML; the plugin passes its type to the
 * host.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.FileAnalytics.Views
{
    /// <summary>
    /// FileAnalyticsView.xaml 的交互逻辑
    /// </summary>
    public partial class FileAnalyticsView : UserControl
    {
        public FileAnalyticsView()
        {
            InitializeComponent();
        }
    }
}
