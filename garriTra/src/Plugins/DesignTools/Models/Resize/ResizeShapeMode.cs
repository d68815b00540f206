/*
 * Seven resize targets: height, width, size and four edges, valued 0–6.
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
