/*
 * Builds lists of Office colour entries for PowerPoint. Theme colours come from a
 * ThemeColorScheme, which is taken from a slide, a presentation's slide master or colour-scheme
 * XML. Recent colours come from the presentation's ExtraColors. A theme palette has six brightness
 * rows, and each row pairs one brightness index from 0 to 5 with the ten scheme slots in
 * ColorSchemeIndexes order, giving sixty entries. The results are lazy, so the scheme, XML or
 * interop objects are only read when the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml.Drawing;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;

namespace garriTra.Models.Helpers {
    public static class OfficeColorHelper {
        static OfficeColorHelper() {
            // The order here (light1, dark1, light2, dark2, then accents 1 to 6) sets the column
            // order within each brightness row, and the list's count sets the row length on the
            // XML path.
            ColorSchemeIndexes = new List<MsoThemeColorSchemeIndex> {
                MsoThemeColorSchemeIndex.msoThemeLight1, MsoThemeColorSchemeIndex.msoThemeDark1,
                MsoThemeColorSchemeIndex.msoThemeLight2, MsoThemeColorSchemeIndex.msoThemeDark2,
                MsoThemeColorSchemeIndex.msoThemeAccent1, MsoThemeColorSchemeIndex.msoThemeAccent2,
                MsoThemeColorSchemeIndex.msoThemeAccent3, MsoThemeColorSchemeIndex.msoThemeAccent4,
                MsoThemeColorSchemeIndex.msoThemeAccent5, MsoThemeColorSchemeIndex.msoThemeAccent6
            };
        }

        public static readonly List<MsoThemeColorSchemeIndex> ColorSchemeIndexes;
        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(object slide) {
            if (slide == null)
                return Enumerable.Empty<OfficeColor.OfficeColor>();

            // The property is read by reflection, so any object with a ThemeColorScheme property
            // can be passed, and a null slide gives an empty sequence.
            return GetThemeColors(slide.GetPropertyValue<ThemeColorScheme>("ThemeColorScheme"));
        }

        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(Presentation presentation) {
            // A missing scheme yields an empty list instead of an exception.
            return GetThemeColors(presentation.SlideMaster.ThemeColorScheme);
        }

        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(ThemeColorScheme themeColorScheme) {
            return themeColorScheme == null
                ? new List<OfficeThemeColor>()
                : GenerateThemeColors(themeColorScheme);
        }

        public static IEnumerable<OfficeThemeColor> GenerateThemeColors(ThemeColorScheme themeColorScheme) {
            // Brightness is the outer loop, so entries 0 to 9 have brightness 0, entries 10 to 19
            // have brightness 1, and so on. Each enumeration queries the scheme again.
            return Enumerable.Range(0, 6).SelectMany(brightnessIndex => ColorSchemeIndexes.Select(colorIndex => {
                var themeColor = themeColorScheme.Colors(colorIndex);
                return new OfficeThemeColor(themeColor, brightnessIndex);
            }));
        }

        public static IEnumerable<OfficeThemeColor> GenerateThemeColorsFromFilePath(string filePath) {
            var presDoc = new XmlDocument();
            presDoc.LoadXml(File.ReadAllText(filePath));

            // The root element's markup is passed on, so the file must hold colour-scheme XML at
            // its root.
            return GenerateThemeColorsFromXml(presDoc.DocumentElement.OuterXml);
        }

        public static IEnumerable<OfficeThemeColor> GenerateThemeColorsFromXml(string xml) {
            var colorScheme = new DocumentFormat.OpenXml.Drawing.ColorScheme(xml);
            // Colour elements are taken in document order, and each row takes the first ten of
            // them. A scheme with fewer than ten gives shorter rows.
            var colors = colorScheme.Descendants<Color2Type>();
            return Enumerable.Range(0, 6).SelectMany(brightnessIndex => 
                                                                                colors.Take(ColorSchemeIndexes.Count)
                                                                                      .Select(color2Type => { 
                                                                                          return new OfficeThemeColor(color2Type, brightnessIndex); 
                                                                                      }));
        }

        public static IEnumerable<OfficeColor.OfficeColor> GetRecentColors(Presentation presentation) {
            // A null presentation gives an empty list.
            return presentation?.ReadRecentColors() ?? new List<OfficeRecentColor>();
        }
        
        private static IEnumerable<OfficeRgbColor> ReadRecentColors(this Presentation presentation) {
            // The presentation's extra colours, first to last; the collection is 1-based.
            var extraColors = presentation.ExtraColors;
            // A count of zero gives an empty range, so the indexer is never called.
            var colors = Enumerable.Range(1, extraColors.Count).Select(i => extraColors[i]);
            return colors.Select(i => new OfficeRecentColor(i));
        }
    }
}
