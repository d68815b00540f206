/*
 * Holds an L*a*b* colour. Initialize fills it through LabConverter from RGB, and ToRgb goes back
 * through XYZ, where channels are clipped to 0 to 255, so a Lab value outside the sRGB gamut does
 * not survive a round trip.
 */
using ColorSpaces.Converters;

namespace ColorSpaces
{
    /// <summary>
    /// CIE L*a*b* colour (D65 white): L from 0 to 100, A and B roughly from -128 to 127.
    /// </summary>
    public record Lab : ColorSpace, ILab
    {
        public Lab()
        {
        }

        public Lab(double l, double a, double b)
        {
            L = l;
            A = a;
            B = b;
        }

        public double L { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public override void Initialize(IRgb rgb)
        {
            var value = LabConverter.ToLab(rgb);

            L = value.L;
            A = value.A;
            B = value.B;
        }

        public override IRgb ToRgb()
        {
            return LabConverter.ToRgb(this);
        }

        public override string ToString()
        {
            return $"{{ {nameof(L)} = {L}, {nameof(A)} = {A}, {nameof(B)} = {B} }}";
        }
    }
}
