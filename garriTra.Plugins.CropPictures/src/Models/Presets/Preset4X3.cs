/*
 * Locked ratio preset whose width over height is 4/3, about 1.33.
 */
namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public class Preset4X3 : PresetRatio
    {
        public Preset4X3() : base(PresetKind._4x3, true, 4d / 3d)
        {
        }
    }
}
