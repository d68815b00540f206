/*
 * Three cropping units: points, millimeters or slide percent, valued 0 to 2.
 */
namespace garriTra.Plugins.CropPictures.Models
{
    public enum Unit
    {
        Point,
        Millimeter,
        SlidePercent
    }
}
