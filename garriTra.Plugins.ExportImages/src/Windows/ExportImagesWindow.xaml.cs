/*
 * Code-behind for a tool window whose construction only loads its XAML-defined content through
 * InitializeComponent.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.ExportImages.Windows
{
    /// <summary>
    /// ExportImagesWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExportImagesWindow : MetroToolWindow
    {
        public ExportImagesWindow()
        {
            InitializeComponent();
        }
    }
}
