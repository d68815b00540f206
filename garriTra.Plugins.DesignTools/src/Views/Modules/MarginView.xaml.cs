/*
 * Code-behind for the margin module's user control; it only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// MarginView.xaml 的交互逻辑
    /// </summary>
    public partial class MarginView : UserControl
    {
        public MarginView()
        {
            InitializeComponent();
        }
    }
}
