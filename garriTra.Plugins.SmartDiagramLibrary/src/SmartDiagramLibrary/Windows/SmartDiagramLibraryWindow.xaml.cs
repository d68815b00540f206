/*
 * Library tool window that Plugin opens through Host.ShowWindow; its constructor only loads the
 * XAML-defined layout.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.SmartDiagramLibrary.Windows
{
    /// <summary>
    /// SmartDiagramLibraryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramLibraryWindow : MetroToolWindow
    {
        public SmartDiagramLibraryWindow()
        {
            InitializeComponent();
        }

    }
}
