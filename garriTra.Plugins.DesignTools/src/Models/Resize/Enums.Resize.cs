/*
 * Resize modes take implicit values from 0, so Height is the default.
 */
namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public enum ResizeShapeMode
    {
        Height,

        Width,

        Size,

        Left,

        Right,

        Top,

        Bottom
    }
}
