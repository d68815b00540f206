/*
 * Alignment commands with explicit values 0 to 5: lefts, centers, rights, tops, middles, bottoms.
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

        MsoAlignBottoms = 5,
    }
}
