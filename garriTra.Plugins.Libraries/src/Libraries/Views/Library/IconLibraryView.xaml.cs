/*
 * A WPF UserControl that only loads its XAML markup via InitializeComponent in the constructor.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Library
{
    /// <summary>
    /// IconLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class IconLibraryView : UserControl
    {
        public IconLibraryView()
        {
            InitializeComponent();
        }
    }
}
