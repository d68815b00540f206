/*
 * Code-behind for the ZoomIt tool window, a MetroToolWindow whose constructor only loads its XAML
 * content.
 */
using System.Windows;
using garriTra.Controls.Controls;


namespace garriTra.Plugins.ZoomIt.Windows
{
    /// <summary>
    /// Interaction logic for ZoomItWindow.xaml
    /// </summary>
    public partial class ZoomItWindow : MetroToolWindow
    {
        public ZoomItWindow()
        {
            InitializeComponent();
        }
    }
}
