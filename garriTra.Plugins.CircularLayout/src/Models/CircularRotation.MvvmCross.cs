/*
 * Declares three rotation choices; an unassigned CircularRotation holds NoRotate, the member with
 * value zero.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum CircularRotation
    {
        NoRotate,
        AutoRotate,
        ZeroDegree
    }
}
