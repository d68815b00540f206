/*
 * WPF user control defined by its XAML markup file.
 */
using System.Windows;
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
            // Instantiates the markup's elements here.
            InitializeComponent();
        }
    }
}
