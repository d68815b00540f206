namespace garriTra.Plugins.CropPictures.Models.Presets
{
    /// <summary>
    /// Only the first three members name a fixed ratio; Last and Custom carry no ratio of their
    /// own.
    /// </summary>
    public enum PresetKind
    {
        /// <summary>
        /// 1 : 1
        /// </summary>
        _1x1,
        /// <summary>
        /// 4 : 3
        /// </summary>
        _4x3,
        /// <summary>
        /// 16 : 9
        /// </summary>
        _16x9,
        /// <summary>
        /// 未使用的比例
        /// </summary>
        Last,
        /// <summary>
        /// 自定义比例
        /// </summary>
        Custom
    }
}
