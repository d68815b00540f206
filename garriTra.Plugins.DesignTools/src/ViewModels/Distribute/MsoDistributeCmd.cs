/*
 * Names two distribution directions: horizontal is 0 and vertical is 1.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.Distribute
{
    public enum MsoDistributeCmd
    {
        msoDistributeHorizontally,
        msoDistributeVertically
    }
}
