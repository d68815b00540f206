/*
 * Code-behind for the analysis view, a user control that only loads its XAML markup when
 * constructed.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.FileSizeAnalysis.Views
{
    /// <summary>
    /// FileSizeAnalysisView.xaml 的交互逻辑
    /// </summary>
    public partial class FileSizeAnalysisView : UserControl
    {
        public FileSizeAnalysisView()
        {
            InitializeComponent();
        }
    }
}
