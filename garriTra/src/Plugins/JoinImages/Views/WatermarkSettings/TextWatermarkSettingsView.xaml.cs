/*
 * Code-behind for a WPF user control with no logic of its own; its content is defined in the
 * matching XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Markup;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    /// <summary>
    /// TextWatermarkSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class TextWatermarkSettingsView : UserControl
    {
        public TextWatermarkSettingsView()
        {
            // Runs first in the constructor so that named XAML elements exist before any code uses
            // them.
            InitializeComponent();
        }
    }
}
