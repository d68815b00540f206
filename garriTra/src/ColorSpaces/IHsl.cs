namespace ColorSpaces
{
    /// <summary>
    /// HSL color space where H (hue) is an angle in range [0, 360) and S (saturation), L (luminance) are real numbers in range [0, 1).
    /// </summary>
    public interface IHsl : IColorSpace
    {
        /// <summary>
        /// H is in degrees, while S and L are fractions.
        /// </summary>
        double H { get; set; }
        double S { get; set; }
        double L { get; set; }
    }
}
