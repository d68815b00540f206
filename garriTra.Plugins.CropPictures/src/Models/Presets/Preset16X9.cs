/*
 * Locked ratio preset whose width over height is 16/9, about 1.78.
 */
namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public class Preset16X9 : PresetRatio
    {
        public Preset16X9() : base(PresetKind._16x9, true, 16d / 9d)
        {
        }
    }
}
