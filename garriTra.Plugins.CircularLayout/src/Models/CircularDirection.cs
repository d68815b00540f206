/*
 * Defines two direction options; Clockwise comes first, so it is zero and the default.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum CircularDirection
    {
        Clockwise,
        CounterClockwise
    }
}
