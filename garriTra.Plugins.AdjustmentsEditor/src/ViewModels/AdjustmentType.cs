namespace garriTra.Plugins.AdjustmentsEditor.ViewModels
{
    /// <summary>
    /// Handle kinds are line, ray, segment and angle; the members match AdjustmentValueType name
    /// for name.
    /// </summary>
    public enum AdjustmentType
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
