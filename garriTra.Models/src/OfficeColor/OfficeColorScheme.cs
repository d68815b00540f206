/*
 * Holds an Office theme's twelve color slots and a name as bindable properties that can be
 * serialized as a data contract, and moves them between three forms: Open XML color-scheme markup,
 * a file, and a live Office ThemeColorScheme. Loading from Office runs FromThemeColorScheme, then
 * FromFilePath, then FromString. The Office object saves its scheme to a file, the file's XML is
 * read back, and the markup is parsed into an Open XML ColorScheme whose slots are each wrapped in
 * an OfficeThemeColor. Save goes the other way and writes hex values to a file. Apply pushes the
 * slots into an Office object as RGB numbers. Code outside the class cannot call the constructor,
 * so it builds instances through FromString.
 */
using DocumentFormat.OpenXml.Drawing;
using garriTra.Helpers.FileSystemHelper;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Xml;

namespace garriTra.Models.OfficeColor
{
    /// <summary>
    /// Every setter goes through ViewModelBase.Set, which stores the value and raises
    /// PropertyChanged only when it differs from the current one, so views bound to a slot refresh
    /// when that slot is replaced.
    /// </summary>
    [DataContract]
    public class OfficeColorScheme : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// FromString fills this from the parsed markup, but Save writes the name passed to it
        /// rather than this property.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { Set(() => Name, ref name, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent1Color
        {
            get { return accent1Color; }
            set { Set(() => Accent1Color, ref accent1Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent2Color
        {
            get { return accent2Color; }
            set { Set(() => Accent2Color, ref accent2Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent3Color
        {
            get { return accent3Color; }
            set { Set(() => Accent3Color, ref accent3Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent4Color
        {
            get { return accent4Color; }
            set { Set(() => Accent4Color, ref accent4Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent5Color
        {
            get { return accent5Color; }
            set { Set(() => Accent5Color, ref accent5Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Accent6Color
        {
            get { return accent6Color; }
            set { Set(() => Accent6Color, ref accent6Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Light1Color
        {
            get { return light1Color; }
            set { Set(() => Light1Color, ref light1Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Light2Color
        {
            get { return light2Color; }
            set { Set(() => Light2Color, ref light2Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Dark1Color
        {
            get { return dark1Color; }
            set { Set(() => Dark1Color, ref dark1Color, value); }
        }

        [DataMember]
        public OfficeThemeColor Dark2Color
        {
            get { return dark2Color; }
            set { Set(() => Dark2Color, ref dark2Color, value); }
        }

        [DataMember]
        public OfficeThemeColor HyperlinkColor
        {
            get { return hyperlinkColor; }
            set { Set(() => HyperlinkColor, ref hyperlinkColor, value); }
        }

        [DataMember]
        public OfficeThemeColor FollowedHyperlinkColor
        {
            get { return followedHyperlinkColor; }
            set { Set(() => FollowedHyperlinkColor, ref followedHyperlinkColor, value); }
        }

        /// <summary>
        /// Sets nothing, so every slot stays null until FromString or a setter assigns it.
        /// </summary>
        private OfficeColorScheme()
        {
        }

        /// <summary>
        /// Returns null when nothing exists at the path instead of throwing; otherwise it loads the
        /// whole file text and parses it.
        /// </summary>
        public static OfficeColorScheme FromFilePath(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return null;
            }
            var xml = new XmlDocument();
            // With no resolver, the parser does not fetch external resources such as a DTD that
            // the file references.
            xml.XmlResolver = null;
            xml.LoadXml(System.IO.File.ReadAllText(filePath));
            // Taking the last top-level node skips a leading XML declaration, so the root
            // element's markup reaches FromString as long as nothing follows it.
            return FromString(xml.LastChild.OuterXml);
        }

        /// <summary>
        /// Goes through a file: the Office object writes its scheme to a newly generated path, and
        /// FromFilePath then reads it back.
        /// </summary>
        public static OfficeColorScheme FromThemeColorScheme(ThemeColorScheme themeColorScheme)
        {
            var filePath = FileHelper.GenerateRandomeFilePath();
            // If no file appears at the path, FromFilePath returns null and so does this method.
            themeColorScheme.Save(filePath);

            return FromFilePath(filePath);
        }

        /// <summary>
        /// Each of the twelve slot elements taken from the parsed scheme is handed to a new
        /// OfficeThemeColor, and the name is copied as a string.
        /// </summary>
        public static OfficeColorScheme FromString(string xmlString)
        {
            // The SDK names the hyperlink slot Hyperlink, while the other eleven end in Color, so
            // the mapping below is not a simple name match.
            var system = new ColorScheme(xmlString);
            return new OfficeColorScheme()
            {
                Name = system.Name,
                Accent1Color = new OfficeThemeColor(system.Accent1Color),
                Accent2Color = new OfficeThemeColor(system.Accent2Color),
                Accent3Color = new OfficeThemeColor(system.Accent3Color),
                Accent4Color = new OfficeThemeColor(system.Accent4Color),
                Accent5Color = new OfficeThemeColor(system.Accent5Color),
                Accent6Color = new OfficeThemeColor(system.Accent6Color),
                Light1Color = new OfficeThemeColor(system.Light1Color),
                Light2Color = new OfficeThemeColor(system.Light2Color),
                Dark1Color = new OfficeThemeColor(system.Dark1Color),
                Dark2Color = new OfficeThemeColor(system.Dark2Color),
                HyperlinkColor = new OfficeThemeColor(system.Hyperlink),
                FollowedHyperlinkColor = new OfficeThemeColor(system.FollowedHyperlinkColor)
            };
        }

        /// <summary>
        /// Writes the given name and all twelve slots as sRGB hex values, overwriting any
        /// existing file. Every slot must be non-null, because each one is dereferenced.
        /// </summary>
        public void Save(string xmlFilePath, string name)
        {
            // Builds a new element tree instead of editing parsed markup, so only the name and the
            // twelve slots reach the file, and each slot gets a single srgbClr child.
            var colorScheme = new ColorScheme()
            {
                Name = name
            };
            // In DrawingML the srgbClr val attribute holds six hex digits, red then green then
            // blue; for example, FF0000 is pure red.
            colorScheme.Accent1Color = new Accent1Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent1Color.ToHexString()
                }
            };
            colorScheme.Accent2Color = new Accent2Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent2Color.ToHexString()
                }
            };
            colorScheme.Accent3Color = new Accent3Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent3Color.ToHexString()
                }
            };
            colorScheme.Accent4Color = new Accent4Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent4Color.ToHexString()
                }
            };
            colorScheme.Accent5Color = new Accent5Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent5Color.ToHexString()
                }
            };
            colorScheme.Accent6Color = new Accent6Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Accent6Color.ToHexString()
                }
            };
            colorScheme.Light1Color = new Light1Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Light1Color.ToHexString()
                }
            };
            colorScheme.Light2Color = new Light2Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Light2Color.ToHexString()
                }
            };
            colorScheme.Dark1Color = new Dark1Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Dark1Color.ToHexString()
                }
            };
            colorScheme.Dark2Color = new Dark2Color()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = Dark2Color.ToHexString()
                }
            };
            // These two are written as the hlink and folHlink elements of the scheme.
            colorScheme.Hyperlink = new Hyperlink()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = HyperlinkColor.ToHexString()
                }
            };
            colorScheme.FollowedHyperlinkColor = new FollowedHyperlinkColor()
            {
                RgbColorModelHex = new RgbColorModelHex()
                {
                    Val = FollowedHyperlinkColor.ToHexString()
                }
            };
            var themeScheme = colorScheme;
            // The file holds only the serialized element with no XML declaration, which
            // FromFilePath reads back through LastChild.
            System.IO.File.WriteAllText(xmlFilePath, themeScheme.OuterXml);
        }

        /// <summary>
        /// Office's RGB number puts red in the lowest byte, so ToRgbLong must give 255 for pure red
        /// and 16711680 (0xFF0000) for pure blue. Name is not applied. A null slot throws at its
        /// own line, and the slots written before it stay changed.
        /// </summary>
        public void Apply(ThemeColorScheme themeColorScheme)
        {
            // Each MsoThemeColorSchemeIndex value selects one slot in the Office scheme; the order
            // of these assignments does not matter.
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent1).RGB = Accent1Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent2).RGB = Accent2Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent3).RGB = Accent3Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent4).RGB = Accent4Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent5).RGB = Accent5Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent6).RGB = Accent6Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeLight1).RGB = Light1Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeLight2).RGB = Light2Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeDark1).RGB = Dark1Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeDark2).RGB = Dark2Color.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeHyperlink).RGB = HyperlinkColor.ToRgbLong();
            themeColorScheme.Colors(MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink).RGB = FollowedHyperlinkColor.ToRgbLong();
        }

        /// <summary>
        /// Backing fields for the bound properties; their order here does not affect the data
        /// contract, which serializes members by property name.
        /// </summary>
        private OfficeThemeColor accent1Color;
        private OfficeThemeColor accent2Color;
        private OfficeThemeColor accent3Color;
        private OfficeThemeColor accent4Color;
        private OfficeThemeColor accent5Color;
        private OfficeThemeColor accent6Color;
        private OfficeThemeColor dark1Color;
        private OfficeThemeColor dark2Color;
        private OfficeThemeColor followedHyperlinkColor;
        private OfficeThemeColor hyperlinkColor;
        private OfficeThemeColor light1Color;
        private OfficeThemeColor light2Color;
        private string name;
    }
}
