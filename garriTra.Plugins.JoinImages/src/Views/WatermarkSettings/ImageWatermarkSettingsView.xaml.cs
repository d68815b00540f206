/*
 * Code-behind for the image watermark settings panel, which only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings
{
    public partial class ImageWatermarkSettingsView : UserControl
    {
        public ImageWatermarkSettingsView()
        {
            InitializeComponent();
        }
    }
}
