/*
 * Crop preset choices 1x1, 4x3, 16x9, Last and Custom, valued 0 to 4.
 */
namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public enum PresetKind
    {
        _1x1,

        _4x3,

        _16x9,

        Last,

        Custom
    }
}
