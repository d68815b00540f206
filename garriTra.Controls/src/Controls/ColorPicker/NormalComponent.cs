using System;
using System.Windows.Media;
using garriTra.Controls.Helpers.ExtensionMethods;
using garriTra.Models.ColorSpaces;

namespace garriTra.Controls.Controls.ColorPicker
{
    /// <summary>
    /// A channel that a display's radio buttons can make the picker's normal (chosen) channel;
    /// displays tell them apart by Name.
    /// </summary>
    public abstract class NormalComponent : ColorComponent
    {
    }

    /// <summary>
    /// Names of the HSL display's channels.
    /// </summary>
    public static class LanguageKey
    {
        public const string H = "H";
        public const string S = "S";
        public const string B = "B";
    }

    /// <summary>
    /// Hue in degrees, 0..360.
    /// </summary>
    public class HueComponent : NormalComponent
    {
        public override int MinValue { get { return 0; } }
        public override int MaxValue { get { return 360; } }
        public override string Name { get { return LanguageKey.H; } }

        public override int Value(Color color)
        {
            return (int)Math.Round(new ColorSpaceColor(color).To<Hsv>().H);
        }
    }

    /// <summary>
    /// Saturation as a percentage, 0..100.
    /// </summary>
    public class SaturationComponent : NormalComponent
    {
        public override int MinValue { get { return 0; } }
        public override int MaxValue { get { return 100; } }
        public override string Name { get { return LanguageKey.S; } }

        public override int Value(Color color)
        {
            return new ColorSpaceColor(color).To<Hsv>().S.AsPercent();
        }
    }

    /// <summary>
    /// Brightness (the HSV value) as a percentage, 0..100.
    /// </summary>
    public class BrightnessComponent : NormalComponent
    {
        public override int MinValue { get { return 0; } }
        public override int MaxValue { get { return 100; } }
        public override string Name { get { return LanguageKey.B; } }

        public override int Value(Color color)
        {
            return new ColorSpaceColor(color).To<Hsv>().V.AsPercent();
        }
    }

    /// <summary>
    /// Lab lightness, 0..100.
    /// </summary>
    public class LComponent : NormalComponent
    {
        public override int MinValue { get { return 0; } }
        public override int MaxValue { get { return 100; } }
        public override string Name { get { return "Lightness"; } }

        public override int Value(Color color)
        {
            return (int)Math.Round(new ColorSpaceColor(color).To<garriTra.Models.ColorSpaces.Lab>().L);
        }
    }

    /// <summary>
    /// Lab a (green to red), -128..127.
    /// </summary>
    public class AComponent : NormalComponent
    {
        public override int MinValue { get { return -128; } }
        public override int MaxValue { get { return 127; } }
        public override string Name { get { return "Alpha"; } }

        public override int Value(Color color)
        {
            return (int)Math.Round(new ColorSpaceColor(color).To<garriTra.Models.ColorSpaces.Lab>().A);
        }
    }

    /// <summary>
    /// Lab b (blue to yellow), -128..127.
    /// </summary>
    public class BComponent : NormalComponent
    {
        public override int MinValue { get { return -128; } }
        public override int MaxValue { get { return 127; } }
        public override string Name { get { return "Temperature"; } }

        public override int Value(Color color)
        {
            return (int)Math.Round(new ColorSpaceColor(color).To<garriTra.Models.ColorSpaces.Lab>().B);
        }
    }
}
