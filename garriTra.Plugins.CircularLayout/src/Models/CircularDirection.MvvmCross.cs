/*
 * Declares two direction values; an unassigned CircularDirection holds Clockwise, the member with
 * value zero.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum CircularDirection
    {
        Clockwise,
        CounterClockwise
    }
}
