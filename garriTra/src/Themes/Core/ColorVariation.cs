namespace garriTra.Themes.Core
{
    /// <summary>
    /// 色调
    /// </summary>
    public enum ColorVariation
    {
        /// <summary>
        /// Theme shade of the palette.
        /// </summary>
        Dark,

        Light
    }
}
