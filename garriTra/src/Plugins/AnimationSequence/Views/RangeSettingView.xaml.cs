/*
 * Code-behind for the range settings user control; it only loads its XAML layout.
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
