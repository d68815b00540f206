/*
 * Two value targets, Delay and Duration, valued 0 and 1 by default.
 */
namespace garriTra.Plugins.AnimationSequence.Models
{
    public enum ValueKind
    {
        Delay,
        Duration
    }
}
