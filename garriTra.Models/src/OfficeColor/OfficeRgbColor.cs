/*
 * Represents Office colours that are given by one fixed RGB value, keeping an integer `Rgb` and a
 * WPF brush that match each other. Each constructor takes one of the two and derives the other
 * through the ColorSpaces conversions. `UpdateOfficeColor` copies only `Rgb` onto the target
 * format object. `OfficeStandardColor` is the concrete form and tags itself as a standard colour.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using garriTra.Helpers;
using garriTra.Models.ColorSpaces;
using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Models.OfficeColor
{
    [DataContract]
    public abstract class OfficeRgbColor : OfficeColor
    {
        /// <summary>
        /// `this()` runs first, then `Rgb` is set and `Brush` is computed from that same integer,
        /// so the two values start out equal.
        /// </summary>
        protected OfficeRgbColor(int rgb) : this()
        {
            Rgb = rgb;
            Brush = new ColorSpaceLong(rgb).To<ColorSpaceBrush>().Value;
        }

        protected OfficeRgbColor(System.Windows.Media.SolidColorBrush brush) : this()
        {
            Brush = brush;
            // This is the reverse path: the brush converts to the long colour-space form, and that
            // value is narrowed to int for storage.
            Rgb = (int)new ColorSpaceBrush(brush).To<ColorSpaceLong>().Value;
        }

        protected OfficeRgbColor()
        {
        }

        private int _rgb;

        [DataMember]
        public int Rgb { get { return _rgb; } set { Set(() => Rgb, ref _rgb, value); } }

        protected override void UpdateOfficeColor(dynamic colorFormat)
        {
            // The target is `dynamic`, so the `RGB` member is looked up at run time.
            colorFormat.RGB = Rgb;
        }
    }

    [DataContract]
    public class OfficeStandardColor : OfficeRgbColor
    {
        public OfficeStandardColor()
        {
            Type = OfficeColorType.StandardColor;
        }

        public OfficeStandardColor(int rgb) : base(rgb)
        {
            Type = OfficeColorType.StandardColor;
        }

        public OfficeStandardColor(System.Windows.Media.SolidColorBrush brush) : base(brush)
        {
            Type = OfficeColorType.StandardColor;
        }
    }
}
