/*
 * Locked square preset; a ratio of 1 makes the height equal the width.
 */
namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public class Preset1X1 : PresetRatio
    {
        public Preset1X1() : base(PresetKind._1x1, true, 1)
        {
        }
    }
}
