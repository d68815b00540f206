/*
 * Code-behind for the custom settings user control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// CustomSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomSettingView : UserControl
    {
        public CustomSettingView()
        {
            InitializeComponent();
        }
    }
}
