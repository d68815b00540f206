namespace ColorSpaces
{
    /// <summary>
    /// CMY color space where C (cyan), M (magenta) and Y (yellow) are numbers in range [0, 1).
    /// </summary>
    public interface ICmy : IColorSpace
    {
        /// <summary>
        /// Each component is a fraction below 1.
        /// </summary>
        double C { get; set; }
        double M { get; set; }
        double Y { get; set; }
    }
}
