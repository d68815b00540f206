/*
 * Four docking sides, left, right, top and bottom, valued 0 to 3.
 */
namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public enum DockShapeOrientation
    {
        Left,

        Right,

        Top,

        Bottom,
    }
}
