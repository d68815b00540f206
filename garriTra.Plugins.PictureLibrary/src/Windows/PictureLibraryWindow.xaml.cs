/*
 * Code-behind for the tool window the plugin shows on button click and closes on disable. The
 * constructor loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Controls.Controls;

namespace garriTra.Plugins.PictureLibrary.Windows
{
    /// <summary>
    /// PictureLibraryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PictureLibraryWindow:MetroToolWindow
    {
        public PictureLibraryWindow()
        {
            InitializeComponent();
        }
    }
}
