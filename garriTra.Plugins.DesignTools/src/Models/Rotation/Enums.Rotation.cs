/*
 * Flip directions, pinned to the explicit integers 0 and 1, with horizontal first.
 */
namespace garriTra.Plugins.DesignTools.Models.Rotation
{
    public enum MsoFlipCmd
    {
        MsoFlipHorizontal = 0,
        MsoFlipVertical = 1
    }
}
