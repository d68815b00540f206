namespace garriTra.Plugins.AdjustmentsEditor.ViewModels
{
    /// <summary>
    /// Same members in the same order as AdjustmentType, so a cast between the two keeps the kind.
    /// </summary>
    public enum AdjustmentValueType
    {
        /// <summary>
        /// 直线
        /// </summary>
        Line,
        /// <summary>
        /// 射线
        /// </summary>
        Ray,
        /// <summary>
        /// 线段
        /// </summary>
        Segment,
        /// <summary>
        /// 角度
        /// </summary>
        Angle
    }
}
