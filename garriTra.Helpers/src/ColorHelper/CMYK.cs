/*
 * Holds a CMYK color as four doubles described as lying in 0 to 1, and converts it to Rgb by
 * scaling each ink's complement by the black complement.
 */
using System.ComponentModel;

namespace garriTra.Helpers.ColorHelper
{
    public struct Cmyk
    {
        public Cmyk(double cyan, double magenta, double yellow, double key)
        {
            Cyan = cyan;
            Key = key;
            Magenta = magenta;
            Yellow = yellow;
        }

        [Description("Cyan of a CMYK color,value=[0,1]")]
        public double Cyan { get; set; }

        [Description("Key/Black of a CMYK color,value=[0,1]")]
        public double Key { get; set; }

        [Description("Magenta of a CMYK color,value=[0,1]")]
        public double Magenta { get; set; }

        [Description("Yellow of a CMYK color,value=[0,1]")]
        public double Yellow { get; set; }

        /// <summary>
        /// Compares through object.Equals on boxed doubles, so matching is exact with no tolerance,
        /// and two NaN channels count as equal.
        /// </summary>
        public bool Equals(Cmyk cmyk)
        {
            return Equals(cmyk.Cyan, Cyan) && Equals(cmyk.Magenta, Magenta) && Equals(cmyk.Yellow, Yellow) &&
                   Equals(cmyk.Key, Key);
        }

        public Rgb ToRgb()
        {
            // Example: Cyan 0 and Key 0.5 give 255*1*0.5 = 127.5, which the byte cast truncates to
            // 127.
            var red = (byte) (255*(1 - Cyan)*(1 - Key));
            var green = (byte) (255*(1 - Magenta)*(1 - Key));
            var blue = (byte) (255*(1 - Yellow)*(1 - Key));
            return new Rgb(red, green, blue);
        }
    }
}
