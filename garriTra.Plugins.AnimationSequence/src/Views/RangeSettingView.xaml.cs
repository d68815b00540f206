/*
 * Code-behind for a range settings view; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// RangeSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class RangeSettingView : UserControl
    {
        public RangeSettingView()
        {
            InitializeComponent();
        }
    }
}
