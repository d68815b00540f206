/*
 * Holds an HSL color with hue in degrees and converts it to Rgb. Exact zero saturation gives gray;
 * otherwise it uses the two-level method, where HueToRgb places each channel by the hue shifted a
 * third of a turn either way.
 */
using System;
using System.ComponentModel;

namespace garriTra.Helpers.ColorHelper
{
    public struct Hsl
    {
        public Hsl(double hue, double saturation, double lightness)
        {
            Hue = hue;
            Saturation = saturation;
            Lightness = lightness;
        }

        [Description("Hue of a HSL color, 0-360")]
        public double Hue;

        [Description("Lightness of a HSL color, 0-1")]
        public double Lightness;

        [Description("Saturation of a HSL color, 0-1")]
        public double Saturation;

        public bool Equals(Hsl hsl)
        {
            return Equals(Hue, hsl.Hue) && Equals(Saturation, hsl.Saturation) && Equals(Lightness, hsl.Lightness);
        }

        public Rgb ToRgb()
        {
            byte red, green, blue;
            // With exactly zero saturation every channel is lightness scaled to 0 to 255 and
            // truncated.
            if (Saturation.Equals(0))
            {
                var temp1 = (byte)(Lightness*255);
                blue = temp1;
                green = temp1;
                red = temp1;
            }
            else
            {
                var hue = Hue/360.0;

                // temp2 becomes the brightest channel level and temp1 the dimmest. With Hue 0,
                // Saturation 1 and Lightness 0.5 they are 1 and 0, which gives red 255, green 0
                // and blue near 0.
                double temp2 = Lightness < 0.5
                    ? Lightness*(1.0 + Saturation)
                    : Lightness + Saturation - (Lightness*Saturation);

                var temp1 = 2.0*Lightness - temp2;

                red = (byte) (255.0*HueToRgb(temp1, temp2, hue + (1.0f/3)));
                green = (byte) (255.0*HueToRgb(temp1, temp2, hue));
                blue = (byte) (255.0*HueToRgb(temp1, temp2, hue - (1.0f/3)));
            }

            return new Rgb(red, green, blue);
        }

        private static double HueToRgb(double a, double b, double c)
        {
            // c first wraps into 0 to 1. The bands below 1/6, 1/2 and 2/3 then rise from a to b,
            // hold b, and fall back to a, and the rest hold a.
            if (c < 0)
                c += 1;
            if (c > 1)
                c -= 1;
            if ((6*c) < 1)
                return a + (b - a)*6*c;
            if ((2*c) < 1)
                return b;
            if ((3*c) < 2)
                return a + ((b - a)*((2.0f/3) - c)*6);
            return a;
        }
    }
}
