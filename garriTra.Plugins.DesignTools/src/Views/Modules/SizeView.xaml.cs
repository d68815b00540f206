/*
 * Code-behind for the size module's user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// SizeView.xaml 的交互逻辑
    /// </summary>
    public partial class SizeView : UserControl
    {
        public SizeView()
        {
            InitializeComponent();
        }

    }
}
