namespace garriTra.Plugins.DesignTools.Models.Alignment
{
    /// <summary>
    /// Values match the interop distribute command numbers, so they can be cast directly.
    /// </summary>
    public enum MsoDistributeCmd
    {
        /// <summary>
        /// 均匀水平排列
        /// </summary>
        MsoDistributeHorizontally = 0,

        /// <summary>
        /// 均匀垂直排列
        /// </summary>
        MsoDistributeVertically = 1,
    }
}
