/*
 * Holds an HSV color and converts it to Rgb by the sector method. Hue is split into one of six 60
 * degree sectors and a fraction f within it, and the helpers p, q and t fill the channels that are
 * not at full Value.
 */
using System;
using System.ComponentModel;

namespace garriTra.Helpers.ColorHelper
{
    public struct Hsv
    {
        public Hsv(double hue, double saturation, double value) : this()
        {
            Hue = hue;
            Saturation = saturation;
            Value = value;
        }

        [Description("Hue of a HSV color")]
        public double Hue;

        [Description("Saturation of a HSV color")]
        public double Saturation;

        [Description("Value of a HSV color")]
        public double Value;

        public bool Equals(Hsv hsv)
        {
            return Equals(Hue, hsv.Hue) && Equals(Saturation, hsv.Saturation) && Equals(Value, hsv.Value);
        }

        public Rgb ToRgb()
        {
            double red, green, blue;
            // Exact zero saturation yields gray, with every channel equal to Value.
            if (Saturation.Equals(0))
            {
                red = Value;
                green = Value;
                blue = Value;
            }
            else
            {
                var hue = Hue;
                // Hue 360 is mapped to 0 so it lands in sector 0. Otherwise 360/60 = 6 would reach
                // default, where f = 0 makes blue equal Value and gives magenta instead of red.
                if (hue.Equals(360))
                    hue = 0;
                else
                    hue /= 60;

                var i = (int) Math.Truncate(hue);
                var f = hue - i;
                var p = Value*(1.0 - Saturation);
                var q = Value*(1.0 - (Saturation*f));
                var t = Value*(1.0 - (Saturation*(1.0 - f)));

                // Example: Hue 120, Saturation 1 and Value 1 give i 2 and f 0, so p and t are 0
                // and case 2 yields (0, 255, 0). Default covers sector 5 and any i outside 0 to 4.
                switch (i)
                {
                    case 0:
                        red = Value;
                        green = t;
                        blue = p;
                        break;
                    case 1:
                        red = q;
                        green = Value;
                        blue = p;
                        break;
                    case 2:
                        red = p;
                        green = Value;
                        blue = t;
                        break;
                    case 3:
                        red = p;
                        green = q;
                        blue = Value;
                        break;
                    case 4:
                        red = t;
                        green = p;
                        blue = Value;
                        break;
                    default:
                        red = Value;
                        green = p;
                        blue = q;
                        break;
                }
            }

            return new Rgb((byte) (red*255), (byte) (green*255), (byte) (blue*255));
        }

        public override string ToString()
        {
            // The numbers are formatted with the current culture.
            return Hue + "," + Saturation + "," + Value;
        }
    }
}
