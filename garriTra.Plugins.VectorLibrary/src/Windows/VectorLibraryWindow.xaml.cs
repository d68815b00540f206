/*
 * Tool window type that the plugin opens and closes; its constructor only loads the XAML content.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.VectorLibrary.Windows
{
    /// <summary> VectorLibrary. </summary>
    public partial class VectorLibraryWindow : MetroToolWindow
    {
        public VectorLibraryWindow()
        {
            this.InitializeComponent();
        }
    }
}
