/*
 * Merge commands are numbered from 1, so default(MsoMergeCmd), which is 0, matches no named
 * member.
 */
namespace garriTra.Plugins.DesignTools.Models.Vector
{
    public enum MsoMergeCmd
    {
        MsoMergeUnion = 1,
        MsoMergeCombine = 2,
        MsoMergeIntersect = 3,
        MsoMergeSubtract = 4,
        MsoMergeFragment = 5,
        MsoMergeRelease = 6
    }
}
