/*
 * Treats HSB as HSV under another name, so both directions pass through HsvConverter with
 * brightness copied to and from value. Hue is in degrees, and S and B share HSV's 0–1 scale.
 */
namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class HsbConverter
    {
        internal static void ToColorSpace(IRgb color, IHsb item)
        {
            var hsv = new Hsv();
            HsvConverter.ToColorSpace(color, hsv);
            item.H = hsv.H;
            item.S = hsv.S;
            item.B = hsv.V;
        }

        internal static IRgb ToColor(IHsb item)
        {
            return HsvConverter.ToColor(new Hsv
            {
                H = item.H,
                S = item.S,
                V = item.B
            });
        }
    }
}
