/*
 * Code-behind for the shape format module's user control; it only loads its XAML markup.
 */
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
            InitializeComponent();
        }
    }
}
