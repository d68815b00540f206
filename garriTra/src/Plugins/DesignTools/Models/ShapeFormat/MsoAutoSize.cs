/*
 * Autosize modes valued 0 to 2: none, shape to fit text, text to fit shape.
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
