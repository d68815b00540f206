/*
 * Code-behind for a start-interval settings view; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// StartIntervalSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class StartIntervalSettingView : UserControl
    {
        public StartIntervalSettingView()
        {
            InitializeComponent();
        }
    }
}
