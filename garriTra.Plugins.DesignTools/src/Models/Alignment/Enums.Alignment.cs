/*
 * Align and distribute commands, each pinned to an explicit integer so casts to or from int do not
 * depend on member order.
 */
namespace garriTra.Plugins.DesignTools.Models.Alignment
{
    public enum MsoAlignCmd
    {
        MsoAlignLefts = 0,
        MsoAlignCenters = 1,
        MsoAlignRights = 2,
        MsoAlignTops = 3,
        MsoAlignMiddles = 4,
        MsoAlignBottoms = 5
    }

    public enum MsoDistributeCmd
    {
        MsoDistributeHorizontally = 0,
        MsoDistributeVertically = 1
    }
}
