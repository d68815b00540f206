/*
 * Code-behind for a WPF user control with no logic of its own; its layout and bindings come from
 * the paired XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Markup;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    /// <summary>
    /// PatternWatermarkSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class PatternWatermarkSettingsView : UserControl
    {
        public PatternWatermarkSettingsView()
        {
            // Builds the element tree from the XAML; named elements stay null until this has run.
            InitializeComponent();
        }
    }
}
