/*
 * Produces color palettes for PowerPoint: theme colors from a slide or master, a presentation, a
 * ThemeColorScheme or a theme XML file, and recent colors from ExtraColors. Each theme path ends
 * in one of two generators. One reads through the COM object model and the other parses Open XML.
 * Both repeat the base colors over six brightness levels. The generators return lazy sequences, so
 * the COM or XML reads happen at enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Models.Helpers
{
    public static class OfficeColorHelper
    {
        /// <summary>
        /// The ten base theme slots in palette order. Its Count also caps how many colors the XML
        /// path takes.
        /// </summary>
        private static readonly List<MsoThemeColorSchemeIndex> ThemeColorSchemeIndexes = new List<MsoThemeColorSchemeIndex>
        {
            MsoThemeColorSchemeIndex.msoThemeLight1,
            MsoThemeColorSchemeIndex.msoThemeDark1,
            MsoThemeColorSchemeIndex.msoThemeLight2,
            MsoThemeColorSchemeIndex.msoThemeDark2,
            MsoThemeColorSchemeIndex.msoThemeAccent1,
            MsoThemeColorSchemeIndex.msoThemeAccent2,
            MsoThemeColorSchemeIndex.msoThemeAccent3,
            MsoThemeColorSchemeIndex.msoThemeAccent4,
            MsoThemeColorSchemeIndex.msoThemeAccent5,
            MsoThemeColorSchemeIndex.msoThemeAccent6
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(object slide)
        {
            // An object that fails IsSlideOrMaster yields null, unlike the empty list the scheme
            // overload returns.
            if (!slide.IsSlideOrMaster())
                return null;

            return GetThemeColors(slide?.InvokeGetProperty<ThemeColorScheme>("ThemeColorScheme", true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(Presentation presentation)
        {
            return GetThemeColors(presentation.SlideMaster.Theme.ThemeColorScheme);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeColor.OfficeColor> GetThemeColors(ThemeColorScheme themeColorScheme)
        {
            if (themeColorScheme == null) //主题色方案为空时 在此返回一个空值列表
                return new List<OfficeThemeColor>();

            return GenerateThemeColors(themeColorScheme);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeThemeColor> GenerateThemeColors(ThemeColorScheme themeColorScheme)
        {
            // Rows are grouped by brightness. With a ten-color scheme, items 0 to 9 are the base
            // colors at brightness 0, items 10 to 19 are the same colors at brightness 1, and so
            // on up to 60 items. Take limits the slots to the scheme's own Count.
            return Enumerable.Range(0, 6)
                .SelectMany(brightnessIndex =>
                    ThemeColorSchemeIndexes.Take(themeColorScheme.Count)
                        .Select(colorIndex => themeColorScheme.Colors(colorIndex))
                        .Select(themeColor => new OfficeThemeColor(themeColor, brightnessIndex)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeThemeColor> GenerateThemeColorsFromFilePath(string filePath)
        {
            var fileString = System.IO.File.ReadAllText(filePath);
            // Setting XmlResolver to null stops the loader from resolving external resources.
            var xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.LoadXml(fileString);
            // LastChild skips a leading XML declaration, so usually the root element's markup is
            // what gets parsed.
            return GenerateThemeColorsFromXml(xmlDocument.LastChild.OuterXml);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeThemeColor> GenerateThemeColorsFromXml(string xml)
        {
            var colorScheme = new DocumentFormat.OpenXml.Drawing.ColorScheme(xml);
            // Color2Type elements are taken in document order. Take keeps the first ten, the same
            // row width as the COM path.
            var color2Types = colorScheme.Descendants<Color2Type>();
            return Enumerable.Range(0, 6)
                .SelectMany(brightnessIndex =>
                    color2Types.Take(ThemeColorSchemeIndexes.Count)
                        .Select(color2Type => new OfficeThemeColor(color2Type, brightnessIndex)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<OfficeColor.OfficeColor> GetRecentColors(Presentation presentation)
        {
            if (presentation == null)
                return new List<OfficeRecentColor>();

            // Each ExtraColors entry is read as an int color value and wrapped as a recent color.
            return presentation.ExtraColors
                .Cast<int>()
                .Select(i => new OfficeRecentColor(i));
        }
    }
}
