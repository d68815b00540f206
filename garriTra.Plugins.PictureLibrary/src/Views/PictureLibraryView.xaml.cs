/*
 * Code-behind for the view passed to the host with the library window. The constructor only loads
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.PictureLibrary.Views
{
    /// <summary>
    /// PictureLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class PictureLibraryView:UserControl
    {
        public PictureLibraryView()
        {
            InitializeComponent();
        }
    }
}
