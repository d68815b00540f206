/*
 * Stores a colour as hue, saturation and value, and hands conversion both ways to HsvConverter:
 * Initialize overwrites all three components from an RGB colour, and ToRgb converts back.
 */
using ColorSpaces.Converters;

namespace ColorSpaces
{
    /// <summary>
    /// HSV colour: H (hue) in degrees from 0 to 360, S and V from 0 to 1.
    /// </summary>
    public record Hsv : ColorSpace, IHsv
    {
        public Hsv()
        {
        }

        public Hsv(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public double H { get; set; }

        public double S { get; set; }

        public double V { get; set; }

        /// <summary>
        /// The converter's result is copied field by field, so this same instance is updated in
        /// place.
        /// </summary>
        public override void Initialize(IRgb rgb)
        {
            var value = HsvConverter.ToHsv(rgb);

            H = value.H;
            S = value.S;
            V = value.V;
        }

        public override IRgb ToRgb()
        {
            return HsvConverter.ToRgb(this);
        }

        public override string ToString()
        {
            // Doubled braces print literal braces around the three components.
            return $"{{ {nameof(H)} = {H}, {nameof(S)} = {S}, {nameof(V)} = {V} }}";
        }
    }
}
