/*
 * WPF user control whose layout lives in paired XAML.
 */
using System.Windows;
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
            // Loads that markup into this instance.
            InitializeComponent();
        }
    }
}
