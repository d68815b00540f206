/*
 * WPF user control whose content is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// VectorView.xaml 的交互逻辑
    /// </summary>
    public partial class VectorView : UserControl
    {
        public VectorView()
        {
            // Loads and attaches that declared content.
            InitializeComponent();
        }
    }
}
