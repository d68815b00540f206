/*
 * Defines three options for new shapes; None is zero, so an unset value means None.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum NewShapeMode
    {
        None,
        Copy,
        Move,
    }
}
