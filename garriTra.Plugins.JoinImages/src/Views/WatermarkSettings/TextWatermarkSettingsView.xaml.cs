/*
 * Code-behind for the text watermark settings panel, which only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    public partial class TextWatermarkSettingsView : UserControl
    {
        public TextWatermarkSettingsView()
        {
            InitializeComponent();
        }
    }
}
