/*
 * Names two PNG optimization modes, stored as 0 and 1.
 */
namespace garriTra.Helpers.ImageHelper
{
    public enum PngOptimizationLevel
    {
        Palette = 0,

        LossyFilter = 1
    }
}
