using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;

namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public class PresetCustom : PresetRatio
    {
        /// <summary>
        /// True while the lock is on and a ratio has been captured from the current size.
        /// </summary>
        private bool _flagFirstUnlock;
        public PresetCustom() : base(PresetKind.Custom, false)
        {
        }

        public override void RefreshSettings(ShapeRange shapeRange, UserSettings setting, bool isLocked = false)
        {
            // The ratio is captured only when the lock turns on; for example, 30 by 50 gives 0.6.
            // A percent ratio is scaled by the slide aspect, which base divides out again; on a
            // 16:9 slide, 50 by 50 percent gives 16/9.
            if (_flagFirstUnlock == false && isLocked == true)
            {
                _flagFirstUnlock = true;
                ratio = setting.CropSettings.CropWidth / setting.CropSettings.CropHeight;
                var picture = shapeRange?.OfType<Shape>().LastOrDefault();
                if (setting.CropSettings.Unit == Unit.SlidePercent && picture != null)
                {
                    var slideSize = SlideSizeHelper.GetSlideSize(picture);
                    ratio *= slideSize.Width / slideSize.Height;
                }
            }
            if (_flagFirstUnlock == true && isLocked == false)
            {
                _flagFirstUnlock = false;
            }

            // Height follows width only while the lock is on; when unlocked, nothing changes.
            if (_flagFirstUnlock)
                base.RefreshSettings(shapeRange, setting, isLocked);
        }
    }
}
