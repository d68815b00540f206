namespace garriTra.Plugins.CircularLayout.Models
{
    /// <summary>
    /// How each placed shape's rotation relates to its circle position.
    /// </summary>
    public enum CircularRotation
    {
        /// <summary>
        /// 不旋转
        /// </summary>
        NoRotate,
        /// <summary>
        /// 自然旋转
        /// </summary>
        AutoRotate,
        /// <summary>
        /// 归零旋转
        /// </summary>
        ZeroDegree
    }
}
