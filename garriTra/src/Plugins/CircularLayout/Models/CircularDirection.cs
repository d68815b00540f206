namespace garriTra.Plugins.CircularLayout.Models
{
    /// <summary>
    /// Direction in which shapes are placed around the circle.
    /// </summary>
    public enum CircularDirection
    {
        /// <summary>
        /// 顺时针
        /// </summary>
        Clockwise,
        /// <summary>
        /// 逆时针
        /// </summary>
        CounterClockwise
    }
}
