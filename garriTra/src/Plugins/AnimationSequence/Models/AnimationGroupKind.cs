/*
 * Animation sequence group: the main sequence (0, the default) or an interactive one.
 */
namespace garriTra.Plugins.AnimationSequence.Models
{
    public enum AnimationGroupKind
    {
        MainSequence,
        InteractiveSequence
    }
}
