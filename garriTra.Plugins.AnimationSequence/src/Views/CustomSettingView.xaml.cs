/*
 * Code-behind for a custom settings view; the constructor only loads its XAML content.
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
