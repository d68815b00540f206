/*
 * Code-behind for the pattern watermark settings panel, which only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    public partial class PatternWatermarkSettingsView : UserControl
    {
        public PatternWatermarkSettingsView()
        {
            InitializeComponent();
        }
    }
}
