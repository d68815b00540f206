/*
 * Applies Office colour schemes to PowerPoint and saves them as XML files. ApplyToPresentation
 * writes the scheme into each design's slide master theme and then into each slide's own theme
 * colour scheme. ApplyToSlides does only the per-slide step for a given list. ThemeColorsFolder
 * points under the user's roaming application data.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers;

public static class ColorSchemeHelper
{
    public static readonly string ThemeColorsFolder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "themeColors"
    );

    public static void ApplyToPresentation(Presentation presentation, OfficeColorScheme colorScheme)
    {
        // OfType skips any entry of the COM collection that is not a Design.
        foreach (var design in presentation.Designs.OfType<Design>())
        {
            colorScheme.Apply(design.SlideMaster.Theme.ThemeColorScheme);
        }
        foreach (var slide in presentation.Slides.OfType<Slide>())
        {
            colorScheme.Apply(slide.ThemeColorScheme);
        }
    }

    public static void ApplyToSlides(List<Slide> slides, OfficeColorScheme colorScheme)
    {
        foreach (var slide in slides)
        {
            colorScheme.Apply(slide.ThemeColorScheme);
        }
    }

    /// <summary>
    /// Saves the scheme as a theme colours file at the given path, creating its folder.
    /// </summary>
    public static void AddThemeColorsToDefaultLocation(OfficeColorScheme colorScheme, string filePath)
    {
        // WriteAllText fails if the folder is missing, so the folder is created first; an existing
        // folder is left alone, and an existing file is overwritten.
        Directory.CreateDirectory(Path.GetDirectoryName(filePath)!);
        File.WriteAllText(filePath, colorScheme.ToXml());
    }
}
