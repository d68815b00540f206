namespace garriTra.Helpers.Properties
{
    /// <summary>
    ///     Helpers 的资源.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        ///     剪贴板 "Art::GVML ClipFormat" 的模板包（锁定画布上只有一个矩形）：插入图标时
        ///     ShapeXmlHelper 把它换成图标的几何形状再粘贴. 与 005 ShapeHelper 用的是同一个模板.
        /// </summary>
        internal static byte[] ShapeZip => garriTra.Properties.Resources.lorneRixShapesHelper;
    }
}
