/*
 * Holds an HSL colour as three settable doubles. Initialize overwrites them from HslConverter's
 * result for an RGB colour, and ToRgb converts back through HslConverter, so ColorSpace.To reaches
 * other spaces through RGB.
 */
using ColorSpaces.Converters;

namespace ColorSpaces
{
    /// <summary>
    /// HSL colour: H (hue) in degrees from 0 to 360, S and L from 0 to 1.
    /// </summary>
    public record Hsl : ColorSpace, IHsl
    {
        /// <summary>
        /// ColorSpace.To needs this empty constructor to create the colour before calling
        /// Initialize.
        /// </summary>
        public Hsl()
        {
        }

        public Hsl(double h, double s, double l)
        {
            H = h;
            S = s;
            L = l;
        }

        public double H { get; set; }

        public double S { get; set; }

        public double L { get; set; }

        public override void Initialize(IRgb rgb)
        {
            var value = HslConverter.ToHsl(rgb);

            H = value.H;
            S = value.S;
            L = value.L;
        }

        public override IRgb ToRgb()
        {
            return HslConverter.ToRgb(this);
        }

        public override string ToString()
        {
            return $"{{ {nameof(H)} = {H}, {nameof(S)} = {S}, {nameof(L)} = {L} }}";
        }
    }
}
