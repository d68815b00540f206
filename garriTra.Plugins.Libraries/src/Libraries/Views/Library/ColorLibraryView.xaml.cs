/*
 * Code-behind for the color library view; the constructor only loads the content defined in XAML.
 */
using garriTra.Plugins.Libraries.ViewModels.Editor;

namespace garriTra.Plugins.Libraries.Views.Library
{
    /// <summary>
    /// ColorLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorLibraryView 
    {
        public ColorLibraryView()
        {
            InitializeComponent();
        }

    }
}
