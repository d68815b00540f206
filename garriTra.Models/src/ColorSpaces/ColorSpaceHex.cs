/*
 * Holds a color as a hex string in Value, and passes both conversions, from RGB into this instance
 * and from this instance back to RGB, to ColorSpaceHexConverter.
 */
namespace garriTra.Models.ColorSpaces
{
    using Conversions;

    public class ColorSpaceHex : ColorSpace, IColorSpaceHex
    {
        public ColorSpaceHex()
        {
        }

        public ColorSpaceHex(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public override void Initialize(IRgb color)
        {
            ColorSpaceHexConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return ColorSpaceHexConverter.ToRgb(this);
        }
    }
}
