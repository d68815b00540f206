/*
 * Holds a CMYK colour as four settable doubles; Initialize replaces all four from CmykConverter
 * and ToRgb converts back through it, so other spaces are reached through RGB.
 */
using ColorSpaces.Converters;

namespace ColorSpaces
{
    /// <summary>
    /// CMYK colour: C, M, Y and K (black) from 0 to 1.
    /// </summary>
    public record Cmyk : ColorSpace, ICmyk
    {
        public Cmyk()
        {
        }

        public Cmyk(double c, double m, double y, double k)
        {
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        public double C { get; set; }

        public double M { get; set; }

        public double Y { get; set; }

        public double K { get; set; }

        public override void Initialize(IRgb rgb)
        {
            var value = CmykConverter.ToCmyk(rgb);

            C = value.C;
            M = value.M;
            Y = value.Y;
            K = value.K;
        }

        public override IRgb ToRgb()
        {
            return CmykConverter.ToRgb(this);
        }

        /// <summary>
        /// Replaces the record's generated text, so the type name is left out: { C = 0, M = 1, Y =
        /// 1, K = 0 }, with numbers written in the current culture.
        /// </summary>
        public override string ToString()
        {
            return $"{{ {nameof(C)} = {C}, {nameof(M)} = {M}, {nameof(Y)} = {Y}, {nameof(K)} = {K} }}";
        }
    }
}
