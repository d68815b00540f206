/*
 * A plain WPF UserControl. Its constructor only runs InitializeComponent to load the matching XAML
 * markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Library
{
    /// <summary>
    /// CommonClickLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonClickLibraryView : UserControl
    {
        public CommonClickLibraryView()
        {
            InitializeComponent();
        }
    }
}
