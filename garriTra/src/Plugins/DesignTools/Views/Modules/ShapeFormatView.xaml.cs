/*
 * WPF user control holding no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// ShapeFormatView.xaml 的交互逻辑
    /// </summary>
    public partial class ShapeFormatView : UserControl
    {
        public ShapeFormatView()
        {
            // Creates the elements declared in markup.
            InitializeComponent();
        }
    }
}
