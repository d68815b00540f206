/*
 * Code-behind for a tool window derived from MetroToolWindow, with its content defined in XAML.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.CircularLayout.Windows
{
    /// <summary>
    /// CircularLayoutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CircularLayoutWindow : MetroToolWindow
    {
        public CircularLayoutWindow()
        {
            // Builds the XAML-defined content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
