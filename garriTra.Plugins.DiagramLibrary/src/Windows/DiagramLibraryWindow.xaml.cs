/*
 * Code-behind for the tool window the plugin shows and closes; it only loads its XAML.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.DiagramLibrary.Windows
{
    public partial class DiagramLibraryWindow : MetroToolWindow
    {
        public DiagramLibraryWindow()
        {
            InitializeComponent();
        }
    }
}
