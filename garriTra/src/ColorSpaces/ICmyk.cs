namespace ColorSpaces
{
    /// <summary>
    /// CMYK color space where C, M, Y and K (key, black) are numbers in range [0, 1).
    /// </summary>
    public interface ICmyk : ICmy
    {
        /// <summary>
        /// Adds black to the CMY components.
        /// </summary>
        double K { get; set; }
    }
}
