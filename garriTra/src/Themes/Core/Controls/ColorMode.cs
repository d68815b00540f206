namespace garriTra.Themes.Core.Controls
{
    /// <summary>
    /// Input mode shown by the color picker.
    /// </summary>
    public enum ColorMode
    {
        /// <summary>
        /// RGB
        /// </summary>
        Rgb,
        /// <summary>
        /// HSL
        /// </summary>
        Hsl,
        /// <summary>
        /// CMYK
        /// </summary>
        Cmyk,
        /// <summary>
        /// 十六进制
        /// </summary>
        Hex,
        /// <summary>
        /// 子母盘
        /// </summary>
        Eyedropper
    }
}
