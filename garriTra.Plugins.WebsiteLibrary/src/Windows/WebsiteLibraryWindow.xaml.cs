/*
 * Code-behind for a tool window on the MetroToolWindow base, built from its XAML.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.WebsiteLibrary.Windows
{
    /// <summary>
    /// WebsiteLibraryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebsiteLibraryWindow : MetroToolWindow
    {

        public WebsiteLibraryWindow()
        {
            // Loads the window's XAML content; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
