/*
 * Copies the size of the last shape in the selection into the crop settings, converted to the
 * current unit. Points are used as they are, millimeters go through UnitConverter, and slide
 * percent divides each side by the matching slide side. Both sides are written through
 * SetPrivateProperty.
 */
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;

namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public class PresetLast : Preset
    {
        public PresetLast() : base(PresetKind.Last, false)
        {
        }

        public override void RefreshSettings(ShapeRange shapeRange, UserSettings setting, bool isLocked = false)
        {
            var picture = shapeRange?.OfType<Shape>().LastOrDefault();
            // With a null or empty selection the settings stay unchanged.
            if (picture == null)
                return;

            double width = picture.Width;
            double height = picture.Height;
            switch (setting.CropSettings.Unit)
            {
                case Unit.Millimeter:
                    // The float cast rounds the converted value to single precision.
                    height = (float)UnitConverter.PointToMillimeter(picture.Height);
                    width = (float)UnitConverter.PointToMillimeter(picture.Width);
                    break;
                case Unit.Point:
                    height = picture.Height;
                    width = picture.Width;
                    break;
                // For example, a picture 480 points wide on a 960-point-wide slide gives a width
                // of 50.
                case Unit.SlidePercent:
                    var slideSize = SlideSizeHelper.GetSlideSize(picture);
                    height = picture.Height / slideSize.Height * 100;
                    width = picture.Width / slideSize.Width * 100;
                    break;
            }
            setting.CropSettings.SetPrivateProperty(width, height);
        }
    }
}
