/*
 * Code-behind for the start interval settings user control; its constructor only loads the XAML
 * layout.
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
