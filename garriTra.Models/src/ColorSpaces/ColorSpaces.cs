/*
 * Defines color spaces as mutable holders of channel values that all convert by one route.
 * Initialize fills a space from an IRgb, and ToRgb builds an IRgb back; each class hands the
 * arithmetic to its own converter. ColorSpace.To chains the two calls, so converting between any
 * pair of spaces costs one trip through RGB, and Compare hands both colors to a comparison object.
 * ColorSpaceLong, ColorSpaceColor and ColorSpaceBrush wrap an Office color number, a WPF Color and
 * a WPF SolidColorBrush as spaces of their own, so they convert like the rest.
 */
namespace garriTra.Models.ColorSpaces
{
    using Comparisons;
    using Conversions;

    // 各色彩空间：每个空间由 RGB 初始化，并可转换回 RGB，所以任意两个空间经 RGB 互相转换.
    // 转换算法在 Conversions 下的 <空间名>Converter 中.

    public interface IColorSpace
    {
        /// <summary>
        /// Overwrites this instance's channels from the given RGB color; To calls it on a freshly
        /// constructed instance.
        /// </summary>
        void Initialize(IRgb color);

        IRgb ToRgb();

        /// <summary>
        /// The new() constraint lets To build the target with its parameterless constructor, which
        /// is why every class here keeps an empty one.
        /// </summary>
        T To<T>() where T : IColorSpace, new();

        /// <summary>
        /// The meaning and scale of the result come from the comparer passed in, not from the
        /// space.
        /// </summary>
        double Compare(IColorSpace compareToValue, IColorSpaceComparison comparer);
    }

    public abstract class ColorSpace : IColorSpace
    {
        public abstract void Initialize(IRgb color);

        public abstract IRgb ToRgb();

        /// <summary>
        ///     用给定的比较算法计算两个颜色的差距.
        /// </summary>
        public double Compare(IColorSpace compareToValue, IColorSpaceComparison comparer)
        {
            // This color goes in as the first argument and compareToValue as the second, so
            // whether order matters is up to the comparer.
            return comparer.Compare(this, compareToValue);
        }

        /// <summary>
        ///     转换到另一个色彩空间：先转为 RGB，再由目标空间初始化.
        /// </summary>
        public T To<T>() where T : IColorSpace, new()
        {
            var newColorSpace = new T();
            // Even when T is the source's own type, the value passes through ToRgb and back, so
            // To<Lab>() on a Lab returns a new object rebuilt from RGB, not a copy. For example,
            // new ColorSpaceColor(color).To<Hsv>() turns the WPF color's bytes into an Rgb holding
            // 0..255 values, and HsvConverter then fills the new Hsv from it.
            newColorSpace.Initialize(ToRgb());
            return newColorSpace;
        }
    }

    public interface IRgb : IColorSpace
    {
        /// <summary>
        /// The RGB channels carry no range check; ColorSpaceColor and ColorSpaceBrush fill them
        /// with byte values from 0 to 255.
        /// </summary>
        double R { get; set; }
        double G { get; set; }
        double B { get; set; }
    }

    /// <summary>
    /// Rgb sends Initialize and ToRgb through RgbConverter like every other space, so
    /// To&lt;Rgb&gt;() yields a fresh Rgb, never the source IRgb itself.
    /// </summary>
    public class Rgb : ColorSpace, IRgb
    {
        public Rgb()
        {
        }

        /// <summary>
        /// Only stores the three values; nothing here scales or clamps them.
        /// </summary>
        public Rgb(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; set; }
        public double G { get; set; }
        public double B { get; set; }

        public override void Initialize(IRgb color)
        {
            // Passing this lets the converter fill the existing object instead of returning a new
            // one.
            RgbConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return RgbConverter.ToColor(this);
        }
    }

    public interface IXyz : IColorSpace
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    /// <summary>
    /// Like Rgb, Xyz holds three plain doubles; all conversion to and from RGB lives in
    /// XyzConverter.
    /// </summary>
    public class Xyz : ColorSpace, IXyz
    {
        public Xyz()
        {
        }

        public Xyz(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public override void Initialize(IRgb color)
        {
            XyzConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return XyzConverter.ToColor(this);
        }
    }

    public interface ILab : IColorSpace
    {
        double L { get; set; }
        double A { get; set; }
        double B { get; set; }
    }

    /// <summary>
    /// LComponent, AComponent and BComponent read L, A and B from this type after To&lt;Lab&gt;()
    /// and round each to an int.
    /// </summary>
    public class Lab : ColorSpace, ILab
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

        public override void Initialize(IRgb color)
        {
            LabConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return LabConverter.ToColor(this);
        }
    }

    public interface ILch : IColorSpace
    {
        double L { get; set; }
        double C { get; set; }
        double H { get; set; }
    }

    /// <summary>
    /// Lch shares the name L with Lab, but its own converter fills it, so the two values are not
    /// interchangeable by name.
    /// </summary>
    public class Lch : ColorSpace, ILch
    {
        public Lch()
        {
        }

        public Lch(double l, double c, double h)
        {
            L = l;
            C = c;
            H = h;
        }

        public double L { get; set; }
        public double C { get; set; }
        public double H { get; set; }

        public override void Initialize(IRgb color)
        {
            LchConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return LchConverter.ToColor(this);
        }
    }

    public interface ILuv : IColorSpace
    {
        double L { get; set; }
        double U { get; set; }
        double V { get; set; }
    }

    public class Luv : ColorSpace, ILuv
    {
        public Luv()
        {
        }

        public Luv(double l, double u, double v)
        {
            L = l;
            U = u;
            V = v;
        }

        public double L { get; set; }
        public double U { get; set; }
        public double V { get; set; }

        public override void Initialize(IRgb color)
        {
            LuvConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return LuvConverter.ToColor(this);
        }
    }

    public interface IHunterLab : IColorSpace
    {
        double L { get; set; }
        double A { get; set; }
        double B { get; set; }
    }

    /// <summary>
    /// HunterLab has the same member names L, A and B as Lab but is a separate type with its own
    /// converter, so values cannot be moved between the two by property name alone.
    /// </summary>
    public class HunterLab : ColorSpace, IHunterLab
    {
        public HunterLab()
        {
        }

        public HunterLab(double l, double a, double b)
        {
            L = l;
            A = a;
            B = b;
        }

        public double L { get; set; }
        public double A { get; set; }
        public double B { get; set; }

        public override void Initialize(IRgb color)
        {
            HunterLabConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return HunterLabConverter.ToColor(this);
        }
    }

    public interface IYxy : IColorSpace
    {
        /// <summary>
        /// Y1 and Y2 are separate channels with X between them, in the same order as the
        /// constructor's parameters (y1, x, y2).
        /// </summary>
        double Y1 { get; set; }
        double X { get; set; }
        double Y2 { get; set; }
    }

    public class Yxy : ColorSpace, IYxy
    {
        public Yxy()
        {
        }

        public Yxy(double y1, double x, double y2)
        {
            Y1 = y1;
            X = x;
            Y2 = y2;
        }

        public double Y1 { get; set; }
        public double X { get; set; }
        public double Y2 { get; set; }

        public override void Initialize(IRgb color)
        {
            YxyConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return YxyConverter.ToColor(this);
        }
    }

    public interface IHsl : IColorSpace
    {
        double H { get; set; }
        double S { get; set; }
        double L { get; set; }
    }

    public class Hsl : ColorSpace, IHsl
    {
        public Hsl()
        {
        }

        public Hsl(double h, double s, double l)
        {
            H = h;
            S = s;
            L = l;
        }

        public double H { get; set; }
        public double S { get; set; }
        public double L { get; set; }

        public override void Initialize(IRgb color)
        {
            HslConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return HslConverter.ToColor(this);
        }
    }

    public interface IHsv : IColorSpace
    {
        double H { get; set; }
        double S { get; set; }
        double V { get; set; }
    }

    /// <summary>
    /// HueComponent, SaturationComponent and BrightnessComponent read H, S and V from this type. H
    /// is rounded as degrees against a maximum of 360, while S and V go through AsPercent, so they
    /// are taken as 0..1 shares; e.g. V = 0.5 becomes 50.
    /// </summary>
    public class Hsv : ColorSpace, IHsv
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

        public override void Initialize(IRgb color)
        {
            HsvConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return HsvConverter.ToColor(this);
        }
    }

    public interface IHsb : IColorSpace
    {
        double H { get; set; }
        double S { get; set; }
        double B { get; set; }
    }

    /// <summary>
    /// Hsb mirrors Hsv member for member but has its own converter, and the color picker's
    /// components read Hsv, not Hsb.
    /// </summary>
    public class Hsb : ColorSpace, IHsb
    {
        public Hsb()
        {
        }

        public Hsb(double h, double s, double b)
        {
            H = h;
            S = s;
            B = b;
        }

        public double H { get; set; }
        public double S { get; set; }
        public double B { get; set; }

        public override void Initialize(IRgb color)
        {
            HsbConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return HsbConverter.ToColor(this);
        }
    }

    public interface ICmy : IColorSpace
    {
        double C { get; set; }
        double M { get; set; }
        double Y { get; set; }
    }

    /// <summary>
    /// Cmy and Cmyk each have their own converter, and neither derives from the other; Cmyk only
    /// adds the K channel.
    /// </summary>
    public class Cmy : ColorSpace, ICmy
    {
        public Cmy()
        {
        }

        public Cmy(double c, double m, double y)
        {
            C = c;
            M = m;
            Y = y;
        }

        public double C { get; set; }
        public double M { get; set; }
        public double Y { get; set; }

        public override void Initialize(IRgb color)
        {
            CmyConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return CmyConverter.ToColor(this);
        }
    }

    public interface ICmyk : IColorSpace
    {
        double C { get; set; }
        double M { get; set; }
        double Y { get; set; }
        double K { get; set; }
    }

    public class Cmyk : ColorSpace, ICmyk
    {
        public Cmyk()
        {
        }

        /// <summary>
        /// K comes last, after the three channels that Cmy also has.
        /// </summary>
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

        public override void Initialize(IRgb color)
        {
            CmykConverter.ToColorSpace(color, this);
        }

        public override IRgb ToRgb()
        {
            return CmykConverter.ToColor(this);
        }
    }

    /// <summary>
    ///     Office 的颜色值（R + G * 256 + B * 65536）.
    /// </summary>
    public class ColorSpaceLong : ColorSpace, IColorSpaceLong
    {
        public ColorSpaceLong()
        {
        }

        public ColorSpaceLong(long value)
        {
            Value = value;
        }

        /// <summary>
        /// The number is packed and unpacked by ColorSpaceLongConverter, whose ToColorSpace returns
        /// the value instead of filling this object.
        /// </summary>
        public long Value { get; set; }

        public override void Initialize(IRgb color)
        {
            Value = ColorSpaceLongConverter.ToColorSpace(color);
        }

        public override IRgb ToRgb()
        {
            return ColorSpaceLongConverter.ToColor(this);
        }
    }

    public class ColorSpaceColor : ColorSpace, IColorSpaceColor
    {
        public ColorSpaceColor()
        {
        }

        public ColorSpaceColor(System.Windows.Media.Color value)
        {
            Value = value;
        }

        public System.Windows.Media.Color Value { get; set; }

        public override void Initialize(IRgb color)
        {
            // Each channel goes through ColorSpaceLongConverter.ToByte because IRgb holds doubles
            // while Color.FromRgb takes bytes. FromRgb sets alpha to 255, so any alpha of an
            // earlier Value is lost.
            Value = System.Windows.Media.Color.FromRgb(ColorSpaceLongConverter.ToByte(color.R), ColorSpaceLongConverter.ToByte(color.G), ColorSpaceLongConverter.ToByte(color.B));
        }

        public override IRgb ToRgb()
        {
            // Reads only R, G and B, so a half-transparent color converts exactly like its opaque
            // version.
            return new Rgb(Value.R, Value.G, Value.B);
        }
    }

    public class ColorSpaceBrush : ColorSpace, IColorSpaceBrush
    {
        public ColorSpaceBrush()
        {
        }

        public ColorSpaceBrush(System.Windows.Media.SolidColorBrush value)
        {
            Value = value;
        }

        public System.Windows.Media.SolidColorBrush Value { get; set; }

        public override void Initialize(IRgb color)
        {
            // Each call creates a new SolidColorBrush, so a brush held elsewhere is replaced, not
            // recolored.
            Value = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorSpaceLongConverter.ToByte(color.R), ColorSpaceLongConverter.ToByte(color.G), ColorSpaceLongConverter.ToByte(color.B)));
        }

        public override IRgb ToRgb()
        {
            // Value must be set before this call; after the parameterless constructor it is null,
            // and reading Value.Color throws.
            return new Rgb(Value.Color.R, Value.Color.G, Value.Color.B);
        }
    }
}
