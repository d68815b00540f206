namespace garriTra.Plugins.CircularLayout.ViewModels
{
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


    /// <summary>
    /// Decides whether the original shapes are edited, kept alongside new copies, or replaced by
    /// them.
    /// </summary>
    public enum NewShapeMode
    {
        /// <summary>
        /// 仅在 Shape 上进行修改
        /// </summary>
        None,
        /// <summary>
        /// 生成到新的位置
        /// </summary>
        Copy,
        /// <summary>
        /// 生成到新的位置,并删除原有图形
        /// </summary>
        Move
    }


    /// <summary>
    /// ZeroDegree differs from NoRotate: shapes are set to an angle of zero rather than keeping
    /// their current rotation.
    /// </summary>
    public enum CircularRotation
    {
        /// <summary>
        /// 图形不旋转
        /// </summary>
        NoRotate,
        /// <summary>
        /// 图形自动旋转
        /// </summary>
        AutoRotate,
        /// <summary>
        /// 图形保持0度
        /// </summary>
        ZeroDegree
    }
}
