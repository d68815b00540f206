/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.ColorLibrary.Views
{
    public partial class ColorSchemesManagerView : UserControl
    {
        public ColorSchemesManagerView()
        {
            InitializeComponent();
        }
    }
}
