/*
 * Code-behind for a WPF user control built from its XAML markup.
 */
using System.Windows.Controls;


namespace garriTra.Plugins.WebsiteLibrary.Views
{
    /// <summary>
    /// WebBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserView : UserControl
    {
        public WebBrowserView()
        {
            // Builds the elements declared in the XAML; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
