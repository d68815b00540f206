/*
 * Video export presets: low, internet and presentation quality, or custom settings.
 */
namespace garriTra.Plugins.ExportVideo.Models
{
    public enum ExportVideoPreset
    {
        LowQuality,

        InternetQuality,

        PresentationQuality,

        Custom
    }
}
