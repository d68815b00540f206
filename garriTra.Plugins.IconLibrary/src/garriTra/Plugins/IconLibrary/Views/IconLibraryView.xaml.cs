/*
 * Code-behind for the icon library view. Its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.IconLibrary.Views
{
    /// <summary>
    /// IconLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class IconLibraryView
    {
        public IconLibraryView()
        {
            InitializeComponent();
        }
    }
}
