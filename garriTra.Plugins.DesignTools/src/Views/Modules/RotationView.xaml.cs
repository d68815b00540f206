/*
 * Code-behind for the rotation module's user control; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// RotationView.xaml 的交互逻辑
    /// </summary>
    public partial class RotationView : UserControl
    {
        public RotationView()
        {
            InitializeComponent();
        }
    }
}
