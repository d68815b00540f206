namespace ColorSpaces
{
    /// <summary>
    /// HSV (or HSB) color space where H (hue) is an angle in range [0, 360) and S (saturation), V (value) are real numbers in range [0, 1).
    /// </summary>
    public interface IHsv : IColorSpace
    {
        /// <summary>
        /// Same hue convention as HSL.
        /// </summary>
        double H { get; set; }
        double S { get; set; }
        double V { get; set; }
    }
}
