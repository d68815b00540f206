/*
 * Enumerates three measurement units: points, millimetres and slide percentage.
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
