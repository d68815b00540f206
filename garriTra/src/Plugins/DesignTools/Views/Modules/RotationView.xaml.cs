/*
 * Code-behind for a WPF user control defined by XAML.
 */
using System.Windows;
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
            // Builds the XAML elements before use.
            InitializeComponent();
        }
    }
}
