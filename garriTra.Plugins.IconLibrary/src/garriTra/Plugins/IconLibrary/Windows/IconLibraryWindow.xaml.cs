/*
 * Code-behind for the icon library window the plugin opens. Its constructor only loads the XAML
 * content.
 */
using System.Windows;
using System.Windows.Controls;

using garriTra.Helpers;

namespace garriTra.Plugins.IconLibrary.Windows
{
    /// <summary>
    /// IconLibraryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IconLibraryWindow
    {
        public IconLibraryWindow()
        {
            InitializeComponent();
        }
    }
}
