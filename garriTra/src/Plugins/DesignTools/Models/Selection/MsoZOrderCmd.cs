namespace garriTra.Plugins.DesignTools.Models.Selection
{
    /// <summary>
    /// Values match the interop z-order command numbers; the last two are listed for completeness
    /// of that mapping.
    /// </summary>
    public enum MsoZOrderCmd
    {
        /// <summary>
        /// 置于顶层
        /// </summary>
        MsoBringToFront = 0,

        /// <summary>
        /// 置于底层
        /// </summary>
        MsoSendToBack = 1,

        /// <summary>
        /// 上移一层
        /// </summary>
        MsoBringForward = 2,

        /// <summary>
        /// 下移一层
        /// </summary>
        MsoSendBackward = 3,

        /// <summary>
        /// 置于文字上层，貌似无用
        /// </summary>
        MsoBringInFrontOfText = 4,

        /// <summary>
        /// 置于文字下层，貌似无用
        /// </summary>
        MsoSendBehindText = 5
    }
}
