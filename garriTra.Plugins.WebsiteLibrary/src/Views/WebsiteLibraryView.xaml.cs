/*
 * Code-behind for a WPF user control whose content comes from its XAML alone.
 */
using System.Windows.Controls;


namespace garriTra.Plugins.WebsiteLibrary.Views
{
    /// <summary>
    /// WebsiteLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class WebsiteLibraryView : UserControl
    {
        public WebsiteLibraryView()
        {
            // Loads the markup, which must happen before any named element is used.
            InitializeComponent();
        }
    }
}
