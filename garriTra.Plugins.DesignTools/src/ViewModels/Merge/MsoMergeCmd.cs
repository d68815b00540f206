/*
 * Names five shape merge operations, numbered from 1 to 5.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.Merge
{
    public enum MsoMergeCmd
    {
        msoMergeUnion = 1,
        msoMergeCombine,
        msoMergeIntersect,
        msoMergeSubtract,
        msoMergeFragment
    }
}
