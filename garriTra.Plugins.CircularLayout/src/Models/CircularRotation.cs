/*
 * Defines three rotation options; NoRotate comes first, so it is zero and the default.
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
