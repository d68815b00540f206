/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views
{
    public partial class LibrariesView : UserControl
    {
        public LibrariesView()
        {
            InitializeComponent();
        }
    }
}
