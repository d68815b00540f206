/*
 * Holds a twelve-slot Office theme color scheme as bindable properties and converts it between
 * three forms: a theme XML file, the live Office object model, and DrawingML XML text. Loading
 * always ends in From(string), which parses the file's root element into an OpenXml ColorScheme
 * and wraps each slot in an OfficeThemeColor with brightness index 0; the ThemeColorScheme
 * overload first saves the live scheme to a temporary file and then follows the same path. ToXml
 * rebuilds a ColorScheme from hex RGB strings, and Apply writes packed integers back into a live
 * scheme. Only the red, green and blue channels of each slot cross these boundaries.
 */
using DocumentFormat.OpenXml.Drawing;

using MvvmCross.ViewModels;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

using Dark1Color = DocumentFormat.OpenXml.Drawing.Dark1Color;
using Dark2Color = DocumentFormat.OpenXml.Drawing.Dark2Color;
using FollowedHyperlinkColor = DocumentFormat.OpenXml.Drawing.FollowedHyperlinkColor;
using Hyperlink = DocumentFormat.OpenXml.Drawing.Hyperlink;
using Light1Color = DocumentFormat.OpenXml.Drawing.Light1Color;
using Light2Color = DocumentFormat.OpenXml.Drawing.Light2Color;

namespace garriTra.Models.OfficeColor
{
    /// <summary>
    /// Under the data contract only members marked with DataMember are serialized, so the computed
    /// Bases, Accents and Hyperlinks lists are left out and rebuilt from the twelve slots after
    /// loading.
    /// </summary>
    [DataContract]
    public class OfficeColorScheme : MvxNotifyPropertyChanged
    {
        #region Fields

        private OfficeThemeColor _accent1Color;
        private OfficeThemeColor _accent2Color;
        private OfficeThemeColor _accent3Color;
        private OfficeThemeColor _accent4Color;
        private OfficeThemeColor _accent5Color;
        private OfficeThemeColor _accent6Color;
        private OfficeThemeColor _dark1Color;
        private OfficeThemeColor _dark2Color;
        private OfficeThemeColor _followedHyperlinkColor;
        private OfficeThemeColor _hyperlinkColor;
        private OfficeThemeColor _light1Color;
        private OfficeThemeColor _light2Color;
        private string _name;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Private, so outside code gets instances only through the From factories or through JSON
        /// deserialization, which matches these parameter names to the serialized member names.
        /// Fields are assigned directly, so no change notifications fire while an instance is being
        /// built.
        /// </summary>
        [JsonConstructor]
        private OfficeColorScheme(string name, OfficeThemeColor accent1Color, OfficeThemeColor accent2Color, OfficeThemeColor accent3Color, OfficeThemeColor accent4Color, OfficeThemeColor accent5Color, OfficeThemeColor accent6Color, OfficeThemeColor light1Color, OfficeThemeColor light2Color, OfficeThemeColor dark1Color, OfficeThemeColor dark2Color, OfficeThemeColor hyperlinkColor, OfficeThemeColor followedHyperlinkColor)
        {
            _accent1Color = accent1Color;
            _accent2Color = accent2Color;
            _accent3Color = accent3Color;
            _accent4Color = accent4Color;
            _accent5Color = accent5Color;
            _accent6Color = accent6Color;
            _dark1Color = dark1Color;
            _dark2Color = dark2Color;
            _followedHyperlinkColor = followedHyperlinkColor;
            _hyperlinkColor = hyperlinkColor;
            _light1Color = light1Color;
            _light2Color = light2Color;
            _name = name;
        }

        #endregion Constructors

        #region Properties

        [DataMember(Name = "Name")]
        public string Name
        {
            get => _name;
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one; the same pattern holds for every slot below.
            set => SetProperty(ref _name, value);
        }

        [DataMember(Name = "Accent1Color")]
        public OfficeThemeColor Accent1Color
        {
            get => _accent1Color;
            set => SetProperty(ref _accent1Color, value);
        }

        [DataMember(Name = "Accent2Color")]
        public OfficeThemeColor Accent2Color
        {
            get => _accent2Color;
            set => SetProperty(ref _accent2Color, value);
        }

        [DataMember(Name = "Accent3Color")]
        public OfficeThemeColor Accent3Color
        {
            get => _accent3Color;
            set => SetProperty(ref _accent3Color, value);
        }

        [DataMember(Name = "Accent4Color")]
        public OfficeThemeColor Accent4Color
        {
            get => _accent4Color;
            set => SetProperty(ref _accent4Color, value);
        }

        [DataMember(Name = "Accent5Color")]
        public OfficeThemeColor Accent5Color
        {
            get => _accent5Color;
            set => SetProperty(ref _accent5Color, value);
        }

        [DataMember(Name = "Accent6Color")]
        public OfficeThemeColor Accent6Color
        {
            get => _accent6Color;
            set => SetProperty(ref _accent6Color, value);
        }

        [DataMember(Name = "Light1Color")]
        public OfficeThemeColor Light1Color
        {
            get => _light1Color;
            set => SetProperty(ref _light1Color, value);
        }

        [DataMember(Name = "Light2Color")]
        public OfficeThemeColor Light2Color
        {
            get => _light2Color;
            set => SetProperty(ref _light2Color, value);
        }

        [DataMember(Name = "Dark1Color")]
        public OfficeThemeColor Dark1Color
        {
            get => _dark1Color;
            set => SetProperty(ref _dark1Color, value);
        }

        [DataMember(Name = "Dark2Color")]
        public OfficeThemeColor Dark2Color
        {
            get => _dark2Color;
            set => SetProperty(ref _dark2Color, value);
        }

        [DataMember(Name = "HyperlinkColor")]
        public OfficeThemeColor HyperlinkColor
        {
            get => _hyperlinkColor;
            set => SetProperty(ref _hyperlinkColor, value);
        }

        [DataMember(Name = "FollowedHyperlinkColor")]
        public OfficeThemeColor FollowedHyperlinkColor
        {
            get => _followedHyperlinkColor;
            set => SetProperty(ref _followedHyperlinkColor, value);
        }

        /// <summary>
        /// A new list is built on each read, so it is a snapshot: a slot replaced later is not
        /// reflected in a list already obtained, and changes to the list never reach the scheme.
        /// The order pairs each light with its dark (Light1, Dark1, Light2, Dark2), not the field
        /// order.
        /// </summary>
        public IEnumerable<OfficeThemeColor> Bases => new List<OfficeThemeColor>
            {
                Light1Color,
                Dark1Color,
                Light2Color,
                Dark2Color,
            };

        /// <summary>
        /// Also rebuilt on every read, always six entries in slot order Accent1 to Accent6.
        /// </summary>
        public IEnumerable<OfficeThemeColor> Accents => new List<OfficeThemeColor>
            {
                Accent1Color,
                Accent2Color,
                Accent3Color,
                Accent4Color,
                Accent5Color,
                Accent6Color,
            };

        public IEnumerable<OfficeThemeColor> Hyperlinks => new List<OfficeThemeColor>
            {
                HyperlinkColor,
                FollowedHyperlinkColor,
            };

        #endregion Properties

        #region Methods

        /// <summary>
        /// Requires a file whose root element is the color scheme itself, because only
        /// DocumentElement is handed to ColorScheme. XmlDocument.Load throws on malformed XML
        /// before any scheme is built.
        /// </summary>
        public static OfficeColorScheme From(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // The path is passed as the exception message, so callers see which file was
                // missing.
                throw new FileNotFoundException(filePath);
            }

            var xDoc = new XmlDocument();
            xDoc.Load(filePath);
            var nd = xDoc.DocumentElement;
            var colorScheme = new ColorScheme(nd.OuterXml);

            // A scheme without a name attribute gets an empty Name rather than null, so bindings
            // and serialization never see a null name from this path.
            return new OfficeColorScheme(
                name: colorScheme.Name?.Value ?? string.Empty,
                accent1Color: new OfficeThemeColor(
                    color: colorScheme.Accent1Color,
                    brightnessIndex: 0),
                accent2Color: new OfficeThemeColor(
                    color: colorScheme.Accent2Color,
                    brightnessIndex: 0),
                accent3Color: new OfficeThemeColor(
                    color: colorScheme.Accent3Color,
                    brightnessIndex: 0),
                accent4Color: new OfficeThemeColor(
                    color: colorScheme.Accent4Color,
                    brightnessIndex: 0),
                accent5Color: new OfficeThemeColor(
                    color: colorScheme.Accent5Color,
                    brightnessIndex: 0),
                accent6Color: new OfficeThemeColor(
                    color: colorScheme.Accent6Color,
                    brightnessIndex: 0),
                light1Color: new OfficeThemeColor(
                    color: colorScheme.Light1Color,
                    brightnessIndex: 0),
                light2Color: new OfficeThemeColor(
                    color: colorScheme.Light2Color,
                    brightnessIndex: 0),
                dark1Color: new OfficeThemeColor(
                    color: colorScheme.Dark1Color,
                    brightnessIndex: 0),
                dark2Color: new OfficeThemeColor(
                    color: colorScheme.Dark2Color,
                    brightnessIndex: 0),
                hyperlinkColor: new OfficeThemeColor(
                    color: colorScheme.Hyperlink,
                    brightnessIndex: 0),
                followedHyperlinkColor: new OfficeThemeColor(
                    color: colorScheme.FollowedHyperlinkColor,
                    brightnessIndex: 0));
        }

        /// <summary>
        /// Reuses the file parser instead of reading the COM colors one by one: Save writes the
        /// live scheme as XML to the path that GetTempFileName has just created, and the first
        /// overload reads it back.
        /// </summary>
        public static OfficeColorScheme From(Microsoft.Office.Core.ThemeColorScheme themeColorScheme)
        {
            string xml = System.IO.Path.GetTempFileName();
            themeColorScheme.Save(xml);

            return From(xml);
        }

        /// <summary>
        /// Each slot is written as an sRGB hex child of its matching scheme element, whatever form
        /// the color had when loaded. The result is InnerXml, the twelve child elements without the
        /// enclosing element, so the Name assigned here does not appear in the returned string.
        /// </summary>
        public string ToXml()
        {
            ColorScheme colorScheme = new ColorScheme
            {
                Name = Name,
            };

            // The same create-then-assign step repeats for all twelve slots; assigning through the
            // typed ColorScheme properties places each element in its schema position regardless
            // of the order of these statements.
            Accent1Color accent1 = new Accent1Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent1Color)
            };
            colorScheme.Accent1Color = accent1;
            Accent2Color accent2 = new Accent2Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent2Color)
            };
            colorScheme.Accent2Color = accent2;
            Accent3Color accent3 = new Accent3Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent3Color)
            };
            colorScheme.Accent3Color = accent3;
            Accent4Color accent4 = new Accent4Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent4Color)
            };
            colorScheme.Accent4Color = accent4;
            Accent5Color accent5 = new Accent5Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent5Color)
            };
            colorScheme.Accent5Color = accent5;
            Accent6Color accent6 = new Accent6Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Accent6Color)
            };
            colorScheme.Accent6Color = accent6;
            Light1Color light1 = new Light1Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Light1Color)
            };
            colorScheme.Light1Color = light1;
            Light2Color light2 = new Light2Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Light2Color)
            };
            colorScheme.Light2Color = light2;

            Dark1Color dark1 = new Dark1Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Dark1Color)
            };
            colorScheme.Dark1Color = dark1;
            Dark2Color dark2 = new Dark2Color
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(Dark2Color)
            };
            colorScheme.Dark2Color = dark2;

            Hyperlink hyperlink = new Hyperlink
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(HyperlinkColor)
            };
            colorScheme.Hyperlink = hyperlink;

            FollowedHyperlinkColor followedHyperlink = new FollowedHyperlinkColor
            {
                RgbColorModelHex = ConvertToRgbColorModelHex(FollowedHyperlinkColor)
            };
            colorScheme.FollowedHyperlinkColor = followedHyperlink;

            // InnerXml serializes the current child elements, so every slot must be assigned
            // before this line to appear in the output.
            return colorScheme.InnerXml;
        }

        /// <summary>
        /// Writes all twelve slots into the live Office scheme, one COM property set per slot.
        /// Brightness indexes are not applied, only the base RGB of each slot.
        /// </summary>
        public void Apply(Microsoft.Office.Core.ThemeColorScheme themeColorScheme)
        {
            // The Office RGB property takes a packed integer rather than a hex string, which is
            // why GetColorIndex is used here instead of ConvertToRgbColorModelHex.
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent1).RGB = GetColorIndex(Accent1Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent2).RGB = GetColorIndex(Accent2Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent3).RGB = GetColorIndex(Accent3Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent4).RGB = GetColorIndex(Accent4Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent5).RGB = GetColorIndex(Accent5Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeAccent6).RGB = GetColorIndex(Accent6Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeLight1).RGB = GetColorIndex(Light1Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeLight2).RGB = GetColorIndex(Light2Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeDark1).RGB = GetColorIndex(Dark1Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeDark2).RGB = GetColorIndex(Dark2Color);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeHyperlink).RGB = GetColorIndex(HyperlinkColor);
            themeColorScheme.Colors(Microsoft.Office.Core.MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink).RGB = GetColorIndex(FollowedHyperlinkColor);
        }

        internal static RgbColorModelHex ConvertToRgbColorModelHex(OfficeThemeColor color)
        {
            RgbColorModelHex rgbColorModelHex = new RgbColorModelHex();
            // Each channel is formatted as two uppercase hex digits in red, green, blue order, as
            // DrawingML srgbClr expects; for example Red 255, Green 128, Blue 0 gives "FF8000".
            // Channel values inside 0 to 255 always yield exactly six characters.
            rgbColorModelHex.Val = $"{color.Red:X2}{color.Green:X2}{color.Blue:X2}";
            return rgbColorModelHex;
        }

        /// <summary>
        /// Packs the channels with red in the lowest byte and blue in the highest, the order the
        /// Office RGB property uses; despite the name the result is a color value, not an index.
        /// Example: Red 255, Green 128, Blue 0 gives 0 * 65536 + 128 * 256 + 255 = 33023, that is
        /// 0x0080FF, the reverse byte order of the hex string above.
        /// </summary>
        internal static int GetColorIndex(OfficeThemeColor color) =>
            color.Blue * 256 * 256 + color.Green * 256 + color.Red;

        #endregion Methods
    }
}
