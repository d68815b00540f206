namespace ColorSpaces
{
    /// <summary>
    /// L*a*b color space where L is in range [0, 100] while a and b are in range [-128, 127].
    /// </summary>
    public interface ILab : IColorSpace
    {
        /// <summary>
        /// A and B can be negative, unlike the other spaces.
        /// </summary>
        double L { get; set; }
        double A { get; set; }
        double B { get; set; }
    }
}
