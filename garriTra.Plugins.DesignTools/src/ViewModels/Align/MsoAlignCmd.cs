/*
 * Names six shape alignment choices, numbered 0 to 5 in declaration order.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.Align
{
    public enum MsoAlignCmd
    {
        msoAlignLefts,
        msoAlignCenters,
        msoAlignRights,
        msoAlignTops,
        msoAlignMiddles,
        msoAlignBottoms
    }
}
