/*
 * Models a theme color scheme with twelve color slots, a name, a source location and a backing
 * file path, and moves it between XML files, Office COM objects and copies of itself.
 * FromXmlFilePath parses a scheme file through the Open XML SDK and turns each slot into a
 * ColorModel with GenerateColor, which accepts HSL, hex, percentage or system colors.
 * FromThemeColorScheme has Office save a live scheme to a generated path and then reads that file
 * the same way. Save writes every slot back as hex RGB, and Clone copies the model through a JSON
 * round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using DocumentFormat.OpenXml.Drawing;
using GalaSoft.MvvmLight;
using Microsoft.Office.Core;
using garriTra.Helpers.ColorHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.StringHelper;
using IOFile = System.IO.File;
using System.IO;

namespace garriTra.Plugins.ColorLibrary.Models.ColorScheme
{
    [DataContract]
    public class ColorSchemeModel : ViewModelBase
    {
        /// <summary>
        /// There is one ColorModel per theme slot, and each is filled by GenerateColor, which can
        /// leave a slot null.
        /// </summary>
        private ColorModel _accent1Color;
        private ColorModel _accent2Color;
        private ColorModel _accent3Color;
        private ColorModel _accent4Color;
        private ColorModel _accent5Color;
        private ColorModel _accent6Color;
        private ColorModel _dark1Color;
        private ColorModel _dark2Color;
        private string _filePath;
        private ColorModel _followedHyperlink;
        private ColorModel _hyperlinkColor;
        private ColorModel _light1Color;
        private ColorModel _light2Color;
        private ColorSchemeLocation _location;
        private string _name;

        [DataMember]
        public ColorSchemeLocation Location
        {
            get
            {
                return _location;
            }

            set
            {
                this.Set(() => Location, ref _location, value);
            }
        }

        [DataMember]
        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                this.Set(() => FilePath, ref _filePath, value);
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                this.Set(() => Name, ref _name, value);
            }
        }

        [DataMember]
        public ColorModel Accent1Color
        {
            get
            {
                return _accent1Color;
            }

            set
            {
                this.Set(() => Accent1Color, ref _accent1Color, value);
            }
        }

        [DataMember]
        public ColorModel Accent2Color
        {
            get
            {
                return _accent2Color;
            }

            set
            {
                this.Set(() => Accent2Color, ref _accent2Color, value);
            }
        }

        [DataMember]
        public ColorModel Accent3Color
        {
            get
            {
                return _accent3Color;
            }

            set
            {
                this.Set(() => Accent3Color, ref _accent3Color, value);
            }
        }

        [DataMember]
        public ColorModel Accent4Color
        {
            get
            {
                return _accent4Color;
            }

            set
            {
                this.Set(() => Accent4Color, ref _accent4Color, value);
            }
        }

        [DataMember]
        public ColorModel Accent5Color
        {
            get
            {
                return _accent5Color;
            }

            set
            {
                this.Set(() => Accent5Color, ref _accent5Color, value);
            }
        }

        [DataMember]
        public ColorModel Accent6Color
        {
            get
            {
                return _accent6Color;
            }

            set
            {
                this.Set(() => Accent6Color, ref _accent6Color, value);
            }
        }

        [DataMember]
        public ColorModel Light1Color
        {
            get
            {
                return _light1Color;
            }

            set
            {
                this.Set(() => Light1Color, ref _light1Color, value);
            }
        }

        [DataMember]
        public ColorModel Light2Color
        {
            get
            {
                return _light2Color;
            }

            set
            {
                this.Set(() => Light2Color, ref _light2Color, value);
            }
        }

        [DataMember]
        public ColorModel Dark1Color
        {
            get
            {
                return _dark1Color;
            }

            set
            {
                this.Set(() => Dark1Color, ref _dark1Color, value);
            }
        }

        [DataMember]
        public ColorModel Dark2Color
        {
            get
            {
                return _dark2Color;
            }

            set
            {
                this.Set(() => Dark2Color, ref _dark2Color, value);
            }
        }

        [DataMember]
        public ColorModel FollowedHyperlink
        {
            get
            {
                return _followedHyperlink;
            }

            set
            {
                this.Set(() => FollowedHyperlink, ref _followedHyperlink, value);
            }
        }

        [DataMember]
        public ColorModel HyperlinkColor
        {
            get
            {
                return _hyperlinkColor;
            }

            set
            {
                this.Set(() => HyperlinkColor, ref _hyperlinkColor, value);
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, rather than throwing, though LoadXml still
        /// throws on a file that is not well-formed XML. An explicit name overrides the name stored
        /// in the XML.
        /// </summary>
        public static ColorSchemeModel FromXmlFilePath(string filePath, ColorSchemeLocation colorSchemeLocation = ColorSchemeLocation.Custom, string name = null)
        {
            if (!IOFile.Exists(filePath))
            {
                return null;
            }

            // A null XmlResolver keeps the load from fetching external DTDs or entities that the
            // file refers to.
            var xml = new XmlDocument { XmlResolver = null };
            xml.LoadXml(IOFile.ReadAllText(filePath));
            // LastChild is the document's final top-level node, so a leading XML declaration is
            // skipped and the root element's markup is what the Open XML ColorScheme parses.
            var colorScheme = new DocumentFormat.OpenXml.Drawing.ColorScheme(xml.LastChild.OuterXml);

            // Each Open XML slot is paired with the index of the same slot, so every ColorModel
            // records where it belongs in an Office scheme.
            return new ColorSchemeModel
            {
                Location = colorSchemeLocation,
                FilePath = filePath,
                Name = name ?? colorScheme.Name,
                Accent1Color = GenerateColor(colorScheme.Accent1Color, MsoThemeColorSchemeIndex.msoThemeAccent1),
                Accent2Color = GenerateColor(colorScheme.Accent2Color, MsoThemeColorSchemeIndex.msoThemeAccent2),
                Accent3Color = GenerateColor(colorScheme.Accent3Color, MsoThemeColorSchemeIndex.msoThemeAccent3),
                Accent4Color = GenerateColor(colorScheme.Accent4Color, MsoThemeColorSchemeIndex.msoThemeAccent4),
                Accent5Color = GenerateColor(colorScheme.Accent5Color, MsoThemeColorSchemeIndex.msoThemeAccent5),
                Accent6Color = GenerateColor(colorScheme.Accent6Color, MsoThemeColorSchemeIndex.msoThemeAccent6),
                Light1Color = GenerateColor(colorScheme.Light1Color, MsoThemeColorSchemeIndex.msoThemeLight1),
                Light2Color = GenerateColor(colorScheme.Light2Color, MsoThemeColorSchemeIndex.msoThemeLight2),
                Dark1Color = GenerateColor(colorScheme.Dark1Color, MsoThemeColorSchemeIndex.msoThemeDark1),
                Dark2Color = GenerateColor(colorScheme.Dark2Color, MsoThemeColorSchemeIndex.msoThemeDark2),
                HyperlinkColor = GenerateColor(colorScheme.Hyperlink, MsoThemeColorSchemeIndex.msoThemeHyperlink),
                FollowedHyperlink = GenerateColor(colorScheme.FollowedHyperlinkColor, MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink)
            };
        }

        /// <summary>
        /// Needs a writable generated path. The COM scheme is saved there, and the resulting model
        /// keeps that path as FilePath, with Location Custom and the resource's new-scheme name
        /// instead of the scheme's own name.
        /// </summary>
        public static ColorSchemeModel FromThemeColorScheme(ThemeColorScheme themeColorScheme)
        {
            var filePath = FileHelper.GenerateRandomeFilePath();
            // Save must finish before the read below, because this file is the only route the
            // colors take from Office into the model.
            themeColorScheme.Save(filePath);

            return FromXmlFilePath(filePath, ColorSchemeLocation.Custom, Properties.Resources.ColorLibrary_NewColorSchemeName);
        }

        /// <summary>
        /// Round-trips the model through Json.NET text, which honors the DataContract attributes,
        /// so only DataMember properties are copied. The result is a separate object graph with new
        /// ColorModel instances.
        /// </summary>
        public ColorSchemeModel Clone()
        {
            var serializerSettings = new Newtonsoft.Json.JsonSerializerSettings
            {
                ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace
            };

            return Newtonsoft.Json.JsonConvert
                .DeserializeObject<ColorSchemeModel>(
                    Newtonsoft.Json.JsonConvert.SerializeObject(this),
                    serializerSettings);
        }

        /// <summary>
        /// Writes the scheme as an Open XML color scheme element in which every slot, whatever form
        /// it was read from, becomes a hex RGB value; FromXmlFilePath can read the file back.
        /// </summary>
        public void Save(string xmlFilePath)
        {
            // FilePath changes first, so the model points at the new path even if building the XML
            // below fails.
            FilePath = xmlFilePath;
            // Every one of the twelve slot properties must be non-null, since each is dereferenced
            // for its RgbColor.
            var colorScheme = new DocumentFormat.OpenXml.Drawing.ColorScheme
            {
                Name = Name,
                Accent1Color = new Accent1Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent1Color.RgbColor.ToHex() } },
                Accent2Color = new Accent2Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent2Color.RgbColor.ToHex() } },
                Accent3Color = new Accent3Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent3Color.RgbColor.ToHex() } },
                Accent4Color = new Accent4Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent4Color.RgbColor.ToHex() } },
                Accent5Color = new Accent5Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent5Color.RgbColor.ToHex() } },
                Accent6Color = new Accent6Color { RgbColorModelHex = new RgbColorModelHex { Val = Accent6Color.RgbColor.ToHex() } },
                Light1Color = new Light1Color { RgbColorModelHex = new RgbColorModelHex { Val = Light1Color.RgbColor.ToHex() } },
                Light2Color = new Light2Color { RgbColorModelHex = new RgbColorModelHex { Val = Light2Color.RgbColor.ToHex() } },
                Dark1Color = new Dark1Color { RgbColorModelHex = new RgbColorModelHex { Val = Dark1Color.RgbColor.ToHex() } },
                Dark2Color = new Dark2Color { RgbColorModelHex = new RgbColorModelHex { Val = Dark2Color.RgbColor.ToHex() } },
                Hyperlink = new Hyperlink { RgbColorModelHex = new RgbColorModelHex { Val = HyperlinkColor.RgbColor.ToHex() } },
                FollowedHyperlinkColor = new FollowedHyperlinkColor { RgbColorModelHex = new RgbColorModelHex { Val = FollowedHyperlink.RgbColor.ToHex() } }
            };

            // WriteAllText replaces any existing file at the path. The element is written without
            // an XML declaration, which FromXmlFilePath handles because it reads the document's
            // last child.
            IOFile.WriteAllText(xmlFilePath, colorScheme.OuterXml);
        }

        /// <summary>
        /// Converts one Open XML color to a ColorModel by checking the forms in a fixed order, HSL,
        /// hex, percentage, then system color, and using the first one present. A color in any
        /// other form yields null, which the caller stores as that slot's value.
        /// </summary>
        private static ColorModel GenerateColor(Color2Type color, Microsoft.Office.Core.MsoThemeColorSchemeIndex index)
        {
            Rgb? rgb = null;
            if (color.HslColor != null)
            {
                var hslColor = color.HslColor;
                // The stored hue is in sixty-thousandths of a degree. For example, 12,000,000 gives h = 200.
                var h = hslColor.HueValue.Value / 60000.0;
                // Saturation and luminance are parsed from their attribute text in the current
                // culture after a trailing percent sign is trimmed, so "75%" gives 75. If either
                // one fails to parse, rgb stays null and the slot comes back null.
                if (double.TryParse(hslColor.SatValue.InnerText.TrimEnd('%'), out var s) && double.TryParse(hslColor.LumValue.InnerText.TrimEnd('%'), out var l))
                {
                    // Hue goes in as degrees, while saturation and luminance go in as the parsed
                    // numbers, unscaled.
                    rgb = new Hsl(h, s, l).ToRgb();
                }
            }
            else if (color.RgbColorModelHex != null)
            {
                var rgbColorModelHex = color.RgbColorModelHex;
                // The hex string is passed to Rgb.FromHex exactly as stored.
                rgb = Rgb.FromHex(rgbColorModelHex.Val.Value);
            }
            else if (color.RgbColorModelPercentage != null)
            {
                var rgbColorModelPercentage = color.RgbColorModelPercentage;
                // Each portion is treated as a percentage of 255 and truncated by the byte cast,
                // so 40 gives 102, and 50 gives 127.5, stored as 127.
                var r = rgbColorModelPercentage.RedPortion.Value / 100.0 * 255;
                var g = rgbColorModelPercentage.GreenPortion.Value / 100.0 * 255;
                var b = rgbColorModelPercentage.BluePortion.Value / 100.0 * 255;
                rgb = new Rgb((byte)r, (byte)g, (byte)b);
            }
            else if (color.SystemColor != null)
            {
                var systemColor = color.SystemColor;
                // A system color is taken from its LastColor hex value, the color last computed
                // for it, not from the system color's name.
                rgb = Rgb.FromHex(systemColor.LastColor.Value);
            }

            if (rgb != null)
            {
                // rgb.Value unwraps the nullable only after the check above has ruled out null.
                return new ColorModel(rgb.Value, index);
            }

            return null;
        }
    }
}
