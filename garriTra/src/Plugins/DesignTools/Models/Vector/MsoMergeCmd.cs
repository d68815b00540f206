namespace garriTra.Plugins.DesignTools.Models.Vector
{
    /// <summary>
    /// Numbering starts at one to match the interop merge command values; zero is not a valid
    /// member, so default(MsoMergeCmd) is undefined.
    /// </summary>
    public enum MsoMergeCmd
    {
        /// <summary>
        /// 并集
        /// </summary>
        MsoMergeUnion = 0x00000001,

        /// <summary>
        /// 组合
        /// </summary>
        MsoMergeCombine = 0x00000002,

        /// <summary>
        /// 相交
        /// </summary>
        MsoMergeIntersect = 0x00000003,

        /// <summary>
        /// 修剪
        /// </summary>
        MsoMergeSubtract = 0x00000004,

        /// <summary>
        /// 拆分
        /// </summary>
        MsoMergeFragment = 0x00000005,

        /// <summary>
        /// 疏散
        /// </summary>
        MsoMergeRelease = 0x00000006
    }
}
