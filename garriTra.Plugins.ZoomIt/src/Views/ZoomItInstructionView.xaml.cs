/*
 * Code-behind for the instruction view; the constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// Interaction logic for ZoomItInstructionView.xaml
    /// </summary>
    public partial class ZoomItInstructionView : UserControl
    {
        public ZoomItInstructionView()
        {
            InitializeComponent();
        }
    }
}
