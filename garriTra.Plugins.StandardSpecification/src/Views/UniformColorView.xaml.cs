/*
 * Code-behind for a WPF user control whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.StandardSpecification.Views
{
    /// <summary>
    /// UniformColorView.xaml 的交互逻辑
    /// </summary>
    public partial class UniformColorView : UserControl
    {
        public UniformColorView()
        {
            InitializeComponent();
        }
    }
}
