/*
 * Lists the quality presets an export video setting can carry, ending with Custom.
 */
namespace garriTra.Plugins.ExportVideo.ViewModels
{
    public enum ExportVideoPreset
    {
    LowQuality,
    InternetQuality,
    PresentationQuality,
    Custom
}
}
