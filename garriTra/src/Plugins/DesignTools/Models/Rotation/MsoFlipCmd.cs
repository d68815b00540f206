namespace garriTra.Plugins.DesignTools.Models.Rotation
{
    /// <summary>
    /// Values match the interop flip command numbers.
    /// </summary>
    public enum MsoFlipCmd
    {
        /// <summary>
        /// 水平翻转
        /// </summary>
        MsoFlipHorizontal = 0,

        /// <summary>
        /// 垂直翻转
        /// </summary>
        MsoFlipVertical = 1
    }
}
