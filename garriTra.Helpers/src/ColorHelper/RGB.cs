/*
 * Holds an RGB color as three bytes and acts as the hub between formats. Static factories build it
 * from a WPF Color, a SolidColorBrush, a packed integer or a hex string. Instance methods convert
 * it to HSV, HSL, CMYK, CIE XYZ, CIE Lab, YCbCr, YUV, Color, brush, hex text or a packed integer,
 * and the other color structs come back through their ToRgb methods. Distance compares two colors
 * through CIE Lab, and the operators work per channel with byte casts.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Protection;

namespace garriTra.Helpers.ColorHelper
{
    public struct Rgb
    {
        public Rgb(byte red, byte green, byte blue)
        {
            Red = red;
            Blue = blue;
            Green = green;
        }

        [Description("Red of a RGB color")]
        public byte Red;

        [Description("Blue of a RGB color")]
        public byte Blue;

        [Description("Green of a RGB color")]
        public byte Green;

        public bool Equals(Rgb rgb)
        {
            return Red == rgb.Red && Green == rgb.Green && Blue == rgb.Blue;
        }

        /// <summary>
        ///     把颜色Color转化为Rgb.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Rgb FromColor(Color color)
        {
            // The alpha of the Color is dropped.
            return new Rgb(color.R, color.G, color.B);
        }

        /// <summary>
        ///     窗体画刷转化为Rgb的方法.
        /// </summary>
        /// <param name="solidColorBrush"></param>
        /// <returns></returns>
        public static Rgb FromBrush(SolidColorBrush solidColorBrush)
        {
            byte red = solidColorBrush.Color.R;
            byte green = solidColorBrush.Color.G;
            byte blue = solidColorBrush.Color.B;
            return new Rgb(red, green, blue);
        }

        /// <summary>
        ///     PowerPoint中使用的颜色转换为Rgb.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Rgb FromLong(long color)
        {
            // Red is the lowest byte, green the next and blue the third, so 65280 gives (0, 255,
            // 0); ToLong is the inverse.
            var red = (byte) (color%256);
            var green = (byte) (color/256%256);
            var blue = (byte) (color/256/256%256);
            return new Rgb(red, green, blue);
        }

        /// <summary>
        ///     从Hex转化为Rgb.
        /// </summary>
        /// <returns></returns>
        public static Rgb FromHex(string hex)
        {
            // hex must not be null. If it lacks the string from ProtectedStrings.Get(1988), that
            // string is prepended before WPF's ColorConverter parses it, and a null result yields
            // black.
            if (!hex.StartsWith(ProtectedStrings.Get(1988)))
                hex = ProtectedStrings.Get(1988) + hex;
            object color = ColorConverter.ConvertFromString(hex);
            if (color == null)
                return new Rgb(0, 0, 0);
            return FromColor((Color) color);
        }

        /// <summary>
        ///     从Rgb转化为Hsv.
        /// </summary>
        /// <returns></returns>
        public Hsv ToHsv()
        {
            byte r = Red, g = Green, b = Blue;
            var minH = Math.Min(Math.Min(r, g), b);
            double maxS = Math.Max(Math.Max(r, g), b);
            double deltaMax = maxS - minH;

            double h = 0;
            double s;
            // Black has max 0, so saturation is set to 0 instead of dividing by zero.
            if (maxS.Equals(0))
            {
                s = 0;
            }
            else
            {
                s = deltaMax/maxS;
            }

            if (s.Equals(0))
            {
                h = 0;
            }
            else
            {
                // The hue sector follows whichever channel equals the max, checked in the order
                // red, green, blue. For (0, 0, 255) blue is the max, num2 is 4 and h is 240.
                var num2 = Math.Abs(r - maxS) <= 0 ? ((g - b)/deltaMax) : (Math.Abs(g - maxS) <= 0 ? ((2.0 + (b - r)/deltaMax)) : (Math.Abs(b - maxS) <= 0 ? ((4.0 + (r - g)/deltaMax)) : 0));
                h = num2*60;
                // Negative hues from the red sector, when g is below b, wrap into 0 to 360.
                if (h < 0.0)
                {
                    h += 360.0;
                }
            }
            // Value is returned on a 0 to 1 scale, while h is in degrees.
            return new Hsv(h, s, maxS/255);
        }

        /// <summary>
        ///     从Rgb转化为Hsl.
        /// </summary>
        /// <returns></returns>
        public Hsl ToHsl()
        {
            // Works in float on 0 to 1 channels and computes hue as a fraction of a turn.
            var r = Red / 255f;
            var g = Green / 255f;
            var b = Blue / 255f;
            var min = Math.Min(Math.Min(r, g), b);
            var max = Math.Max(Math.Max(r, g), b);
            var delta = max - min;

            double h;
            double l = (max + min) / 2f;

            double s;
            if (delta.Equals(0))
            {
                h = 0;
                s = 0;
            }
            else
            {
                // Saturation divides by max + min for dark colors and by 2 - max - min for light
                // ones; (255, 128, 0) gives l 0.5 and s 1.
                s = l <= .5 ? delta / (max + min) : delta / (2 - max - min);
                float hue;

                if (Equals(r, max))
                {
                    hue = ((g - b) / 6) / delta;
                }
                else if (Equals(g, max))
                {
                    hue = (1.0f / 3) + ((b - r) / 6) / delta;
                }
                else
                {
                    hue = (2.0f / 3) + ((r - g) / 6) / delta;
                }
                if (hue < 0)
                    hue += 1;
                if (hue > 1)
                    hue -= 1;

                // Hue is truncated to whole degrees: for (255, 128, 0) the hue fraction is about
                // 0.0837, so h becomes 30.
                h = (int) (hue * 360);
            }
            return new Hsl(h, s, l);
        }

        /// <summary>
        ///     将Rgb转换为Hex.
        /// </summary>
        /// <returns></returns>
        public string ToHex()
        {
            // Each channel is formatted with the same string from ProtectedStrings.Get(1292), and
            // the three parts are joined with no separator or prefix.
            string dec1 = Red.ToString(ProtectedStrings.Get(1292));
            string dec2 = Green.ToString(ProtectedStrings.Get(1292));
            string dec3 = Blue.ToString(ProtectedStrings.Get(1292));
            return dec1 + dec2 + dec3;
        }

        /// <summary>
        ///     Transition RGB to CYMK
        /// </summary>
        public Cmyk ToCmyk()
        {
            double r = (double) Red/255;
            double g = (double) Green/255;
            double b = (double) Blue/255;
            // k is 1 minus the brightest channel. Pure black gives k 1, and c, m and y are then 0
            // instead of a division by zero; (255, 0, 0) gives k 0, c 0, m 1 and y 1.
            double k = 1 - Math.Max(Math.Max(r, g), b);
            double c = k >= 1 ? 0 : (1 - r - k)/(1 - k);
            double m = k >= 1 ? 0 : (1 - g - k)/(1 - k);
            double y = k >= 1 ? 0 : (1 - b - k)/(1 - k);
            return new Cmyk(c, m, y, k);
        }

        /// <summary>
        ///     Transition RGB to CIELab
        /// </summary>
        /// <returns></returns>
        public CieLab ToCieLab()
        {
            // Goes through Ciexyz, so any change to the scale of ToCiexyz also changes the Lab
            // values and Distance.
            return ToCiexyz().ToCieLab();
        }

        /// <summary>
        ///     Transition RGB to CIEXYZ
        ///     http://en.wikipedia.org/wiki/SRGB
        /// </summary>
        /// <returns></returns>
        public Ciexyz ToCiexyz()
        {
            // Standard D65 for a 2 degree perspective.
            var var_R = (Red/255.0);
            var var_G = (Green/255.0);
            var var_B = (Blue/255.0);

            double r;
            double g;
            double b;

            // Below this threshold sRGB is linear. Above it the curve is undone with a power of
            // 2.4.
            if (var_R > 0.04045)
                r = Math.Pow(((var_R + 0.055)/1.055), 2.4);
            else
                r = var_R/12.92;

            if (var_G > 0.04045)
                g = Math.Pow(((var_G + 0.055)/1.055), 2.4);
            else
                g = var_G/12.92;

            if (var_B > 0.04045)
                b = Math.Pow(((var_B + 0.055)/1.055), 2.4);
            else
                b = var_B/12.92;

            // The linear channels are mixed by the sRGB matrix on a 0 to 1 scale; white gives X
            // 0.9505, Y 1.0 and Z 1.089.
            return new Ciexyz((r*0.4124 + g*0.3576 + b*0.1805),
                (r*0.2126 + g*0.7152 + b*0.0722),
                (r*0.0193 + g*0.1192 + b*0.9505));
        }

        /// <summary>
        ///     Transition RGB to YCbCr(ITU.BT-601,JPEG).
        /// </summary>
        /// <returns></returns>
        public YCbCr ToYCbCr()
        {
            // http://en.wikipedia.org/wiki/YCbCr
            double r = (double) Red/255;
            double g = (double) Green/255;
            double b = (double) Blue/255;

            // Y lies in 0 to 1, and Cb and Cr are centered on 0. White gives Y 1.0 with Cb and Cr
            // 0, the same scales YCbCr.ToRgb takes.
            double y = 0.2989*r + 0.5866*g + 0.1145*b;
            double cb = -0.1687*r - 0.3313*g + 0.5*b;
            double cr = 0.5*r - 0.4184*g - 0.0816*b;

            return new YCbCr(y, cb, cr);
        }

        /// <summary>
        ///     Transition RGB to YUV.
        ///     http://baike.baidu.com/view/2276544.htm?fromtitle=yuv&amp;fromid=49796&amp;type=syn
        ///     http://en.wikipedia.org/wiki/YUV
        /// </summary>
        /// <returns></returns>
        public Yuv ToYuv()
        {
            //PAL
            var y = Red*0.299 + Green*0.587 + Blue*0.114;
            // Unlike ToYCbCr, this works on 0 to 255 channels and offsets U and V by 128, so white
            // gives (255, 128, 128), which Yuv.ToRgb undoes.
            var u = Red*-0.168736 + Green*-0.331264 + Blue*0.500 + 128;
            var v = Red*0.500 + Green*-0.418688 + Blue*-0.081312 + 128;

            return new Yuv(y, u, v);
        }

        #region 格式转换

        /// <summary>
        ///     Rgb类型转化为Color类型.
        /// </summary>
        /// <returns></returns>
        public Color ToColor()
        {
            // Any exception falls back to opaque white.
            try
            {
                return Color.FromRgb(Red, Green, Blue);
            }
            catch (Exception)
            {
                return Color.FromRgb(255, 255, 255);
            }
        }

        /// <summary>
        ///     Rgb类型转化为画刷类型.
        /// </summary>
        /// <returns></returns>
        public SolidColorBrush ToBrush()
        {
            return new SolidColorBrush(ToColor());
        }

        /// <summary>
        ///     Rgb类型转化为PowerPoint中的颜色类型.
        /// </summary>
        /// <returns></returns>
        public int ToLong()
        {
            // Packs red in the low byte, then green, then blue; the largest result, 16777215, fits
            // an int.
            return Convert.ToInt32(Red + 256*(Green + 256*Blue));
        }
        #endregion

        #region 运算符操作符重载

        /// <summary>
        /// Each channel is added in int arithmetic and cast back to byte.
        /// </summary>
        public static Rgb operator +(Rgb a, Rgb b)
        {
            return new Rgb((byte) (a.Red + b.Red), (byte) (a.Green + b.Green), (byte) (a.Blue + b.Blue));
        }

        public static Rgb operator -(Rgb a, Rgb b)
        {
            return new Rgb((byte) (a.Red - b.Red), (byte) (a.Green - b.Green), (byte) (a.Blue - b.Blue));
        }

        public static Rgb operator /(Rgb a, double n)
        {
            // Channels are divided as doubles and truncated by the byte cast, so (255, 100, 7) / 2
            // gives (127, 50, 3).
            return new Rgb((byte) (a.Red/n), (byte) (a.Green/n), (byte) (a.Blue/n));
        }
        #endregion

        public override string ToString()
        {
            // The channels are joined with the string from ProtectedStrings.Get(1982).
            return Red + ProtectedStrings.Get(1982) + Convert.ToString(Green) + ProtectedStrings.Get(1982) + Convert.ToString(Blue);
        }

        /// <summary>
        ///     颜色距离.
        /// </summary>
        public double Distance(Rgb b)
        {
            //http://msdn.microsoft.com/en-us/library/windows/desktop/dd145116(v=vs.85).aspx
            double maxDistance = Math.Sqrt(141072.0);
            // The result is the Euclidean distance between the two CIE Lab points, divided by the
            // square root of 141072 (about 375.6) and scaled by 100; equal colors give 0.
            CieLab lab1 = ToCieLab();
            CieLab lab2 = b.ToCieLab();
            return (Math.Sqrt((lab1.L - lab2.L)*(lab1.L - lab2.L) + (lab1.A - lab2.A)*(lab1.A - lab2.A) +
                              (lab1.B - lab2.B)*(lab1.B - lab2.B))/maxDistance*100);
        }
    }
}
