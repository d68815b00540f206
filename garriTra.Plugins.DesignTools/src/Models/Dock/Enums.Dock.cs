/*
 * The four dock sides; Left is 0, so it is also the default value.
 */
namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public enum DockShapeOrientation
    {
        Left,

        Right,

        Top,

        Bottom
    }
}
