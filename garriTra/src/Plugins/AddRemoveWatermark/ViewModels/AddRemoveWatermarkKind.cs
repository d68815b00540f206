/*
 * Add or remove a watermark; AddWatermark is 0, the default.
 */
namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public enum AddRemoveWatermarkKind
    {
        AddWatermark,
        RemoveWatermark
    }
}
