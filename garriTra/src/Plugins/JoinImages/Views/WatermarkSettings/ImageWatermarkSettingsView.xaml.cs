/*
 * Code-behind whose constructor only loads the view's markup.
 */
#nullable enable
namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings;

public partial class ImageWatermarkSettingsView
{
    public ImageWatermarkSettingsView()
    {
        InitializeComponent();
    }
}
