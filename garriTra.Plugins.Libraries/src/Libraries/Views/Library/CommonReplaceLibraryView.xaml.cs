/*
 * Code-behind for the common replace library view; its constructor only loads the XAML content.
 */
namespace garriTra.Plugins.Libraries.Views.Library
{

    /// <summary>
    /// CommonReplaceLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonReplaceLibraryView 
    {

        public CommonReplaceLibraryView()
        {
            InitializeComponent();
        }

    }

}
