namespace ColorSpaces.Converters
{
    /// <summary>
    /// Office's RGB integer keeps red in the low byte and blue in the high byte: 0x563412 is red
    /// 0x12, green 0x34, blue 0x56.
    /// </summary>
    public static class LongConverter
    {
        public static IRgb ToRgb(this int value)
        {
            return new Rgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
        }

        /// <summary>
        /// Each channel is cast to byte, so fractions are cut off.
        /// </summary>
        public static int ToLong(this IRgb rgb)
        {
            return (byte)rgb.R | ((byte)rgb.G << 8) | ((byte)rgb.B << 16);
        }
    }
}
