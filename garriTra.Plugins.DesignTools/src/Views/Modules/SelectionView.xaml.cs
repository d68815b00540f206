/*
 * Code-behind for the selection module's user control; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// SelectionView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectionView : UserControl
    {
        public SelectionView()
        {
            InitializeComponent();
        }
    }
}
