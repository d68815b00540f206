/*
 * Code-behind for the margin module view, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    public partial class MarginView : UserControl
    {
        public MarginView() => InitializeComponent();
    }
}
