/*
 * WPF user control whose content the XAML supplies.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// SplitView.xaml 的交互逻辑
    /// </summary>
    public partial class SplitView : UserControl
    {
        public SplitView()
        {
            // Without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
