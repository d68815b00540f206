/*
 * Code-behind for the detail user control; the constructor only loads its XAML-defined content
 * through InitializeComponent.
 */
#region

using System.Windows.Controls;

#endregion

namespace garriTra.Plugins.WebsiteLibrary.Views
{
    /// <summary>
    ///     WebsiteLibraryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class WebsiteLibraryDetailView : UserControl
    {
        public WebsiteLibraryDetailView()
        {
            InitializeComponent();
        }
    }
}
