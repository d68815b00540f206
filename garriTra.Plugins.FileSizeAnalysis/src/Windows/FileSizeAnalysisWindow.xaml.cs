/*
 * Code-behind for the analysis window, a MetroToolWindow that only loads its XAML markup when
 * constructed.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.FileSizeAnalysis.Windows
{
    /// <summary>
    /// FileSizeAnalysisWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FileSizeAnalysisWindow : MetroToolWindow
    {
        public FileSizeAnalysisWindow()
        {
            InitializeComponent();
        }
    }
}
