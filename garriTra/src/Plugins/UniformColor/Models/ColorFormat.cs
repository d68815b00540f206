using System.Windows.Media;
using ColorSpaces.Converters;
using Microsoft.Office.Core;
using PowerPointInterop = Microsoft.Office.Interop.PowerPoint;
using OfficeInterop = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformColor.Models
{
    public class ColorFormat
    {
        /// <summary>
        /// The wrapped interop object is kept as object so that Apply and Undo can set properties
        /// by name on either the PowerPoint or the Office ColorFormat.
        /// </summary>
        private readonly object instance;
        private readonly MsoColorType type;
        private readonly MsoThemeColorSchemeIndex objectThemeColor;
        private readonly float brightness;
        private readonly float tintAndShade;
        private readonly int rgb;
        private readonly Brush brush;

        public ColorFormat(PowerPointInterop.ColorFormat colorFormat)
        {
            instance = colorFormat;
            type = colorFormat.Type;

            var objectThemeColorValue = (int)colorFormat.ObjectThemeColor;
            // ObjectThemeColor values above 12 are folded back by 12 so they land in the
            // scheme-index range stored here. For example, 13 becomes 1 and 16 becomes 4, while 1
            // to 12 are kept as they are.
            if (objectThemeColorValue > 12) objectThemeColorValue -= 12;
            objectThemeColor = (MsoThemeColorSchemeIndex)objectThemeColorValue;

            brightness = colorFormat.Brightness;
            tintAndShade = colorFormat.TintAndShade;
            rgb = colorFormat.RGB;
            // The brush is built from the Rgb property, so rgb has to be assigned first. Every
            // value here is read once at construction and is a snapshot that Undo restores from.
            // Later edits to the shape are not seen here.
            brush = LongConverter.ToRgb(Rgb).ToBrush();
        }

        public ColorFormat(OfficeInterop.ColorFormat colorFormat)
        {
            instance = colorFormat;
            type = colorFormat.Type;

            var objectThemeColorValue = (int)colorFormat.ObjectThemeColor;
            // Same folding as the PowerPoint constructor: for example, 14 becomes 2. The two
            // constructors must stay in step so that equal colors compare equal in grouping.
            if (objectThemeColorValue > 12) objectThemeColorValue -= 12;
            objectThemeColor = (MsoThemeColorSchemeIndex)objectThemeColorValue;

            brightness = colorFormat.Brightness;
            tintAndShade = colorFormat.TintAndShade;
            rgb = colorFormat.RGB;
            brush = LongConverter.ToRgb(Rgb).ToBrush();
        }

        public object Instance => instance;

        public MsoColorType Type => type;

        public MsoThemeColorSchemeIndex ObjectThemeColor => objectThemeColor;

        public float Brightness => brightness;

        public float TintAndShade => tintAndShade;

        public int Rgb => rgb;

        public Brush Brush => brush;
    }
}
