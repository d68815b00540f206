namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    /// GIF 优化等级
    /// </summary>
    public enum GifOptimizationLevel
    {
        /// <summary>
        /// Values start at zero, so default(GifOptimizationLevel) is O1.
        /// </summary>
        O1 = 0,
        O2 = 1,
        O3 = 2
    }
}
