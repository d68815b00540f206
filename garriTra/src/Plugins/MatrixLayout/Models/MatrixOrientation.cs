/*
 * Two matrix orientations, Horizontal and Vertical, valued 0 and 1 by default.
 */
namespace garriTra.Plugins.MatrixLayout.Models
{
    public enum MatrixOrientation
    {
        Horizontal,

        Vertical
    }
}
