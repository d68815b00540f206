using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;

namespace garriTra.Plugins.CropPictures.Models.Presets
{
    /// <summary>
    /// Keeps a fixed width-to-height ratio by recomputing CropHeight from CropWidth; the width
    /// itself is never changed.
    /// </summary>
    public abstract class PresetRatio : Preset
    {
        internal double ratio;

        protected PresetRatio(PresetKind kind, bool isLocked) : base(kind, isLocked)
        {
        }

        protected PresetRatio(PresetKind kind, bool isLocked, double ratio) : base(kind, isLocked)
        {
            this.ratio = ratio;
        }

        public override void RefreshSettings(ShapeRange shapeRange, UserSettings setting, bool isLocked = false)
        {
            var unitSlideSizeRatio = 1d;
            if (setting.CropSettings.Unit == Unit.SlidePercent)
            {
                var picture = shapeRange?.OfType<Shape>().LastOrDefault();
                // Without a shape the slide size is unknown, so nothing changes.
                if (picture == null)
                    return;

                var slideSize = SlideSizeHelper.GetSlideSize(picture);
                unitSlideSizeRatio = slideSize.Width / slideSize.Height;
            }
            // Percentages are measured against different slide sides, so the slide aspect is
            // divided out. For example, 16/9 on a 16:9 slide gives 1, and a width of 50 percent
            // gives a height of 50 percent.
            var ratio = this.ratio / unitSlideSizeRatio;
            var height = setting.CropSettings.CropWidth / ratio;
            setting.CropSettings.SetPrivateProperty(null, height);
        }
    }
}
