/*
 * Declares three modes; None has value zero, so an unassigned NewShapeMode holds it.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum NewShapeMode
    {
        None,
        Copy,
        Move
    }
}
