/*
 * Code-behind for the no-watermark settings panel, which only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    public partial class NoneWatermarkSettingsView : UserControl
    {
        public NoneWatermarkSettingsView()
        {
            InitializeComponent();
        }
    }
}
