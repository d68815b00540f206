/*
 * Code-behind for the scale-time control; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Animations.Views
{
    /// <summary>
    /// ScaleTimeView.xaml 的交互逻辑
    /// </summary>
    public partial class ScaleTimeView : UserControl
    {
        public ScaleTimeView()
        {
            InitializeComponent();
        }
    }
}
