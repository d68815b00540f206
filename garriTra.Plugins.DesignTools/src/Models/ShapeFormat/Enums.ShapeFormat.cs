/*
 * Autosize options; None is 0, so it is also the enum's default.
 */
namespace garriTra.Plugins.DesignTools.Models.ShapeFormat
{
    public enum MsoAutoSize
    {
        MsoAutoSizeNone = 0,
        MsoAutoSizeShapeToFitText = 1,
        MsoAutoSizeTextToFitShape = 2
    }
}
