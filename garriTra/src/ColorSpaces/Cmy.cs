/*
 * Holds a CMY colour as three settable doubles. Initialize overwrites them with CmyConverter's
 * reading of an RGB colour, and ToRgb hands this value back to CmyConverter, so ColorSpace.To
 * reaches any other space through RGB.
 */
using ColorSpaces.Converters;

namespace ColorSpaces
{
    /// <summary>
    /// CMY colour: C, M and Y from 0 to 1.
    /// </summary>
    public record Cmy : ColorSpace, ICmy
    {
        /// <summary>
        /// ColorSpace.To needs this empty constructor to create the colour before Initialize fills
        /// it.
        /// </summary>
        public Cmy()
        {
        }

        public Cmy(double c, double m, double y)
        {
            C = c;
            M = m;
            Y = y;
        }

        public double C { get; set; }

        public double M { get; set; }

        public double Y { get; set; }

        public override void Initialize(IRgb rgb)
        {
            var value = CmyConverter.ToCmy(rgb);

            C = value.C;
            M = value.M;
            Y = value.Y;
        }

        public override IRgb ToRgb()
        {
            return CmyConverter.ToRgb(this);
        }

        public override string ToString()
        {
            return $"{{ {nameof(C)} = {C}, {nameof(M)} = {M}, {nameof(Y)} = {Y} }}";
        }
    }
}
