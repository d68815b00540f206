/*
 * Loads a color scheme from an XML file and writes it into PowerPoint theme color schemes. It can
 * target a whole presentation, covering every design's slide master and every slide, or a given
 * list of slides. ColorSchemesUserFolderPath points at the per-user Theme Colors folder under
 * roaming application data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.OfficeColor;
using garriTra.Theme.Extensions.Properties;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class ColorSchemeHelper
    {
        #region Static Fields

        public static readonly string ColorSchemesUserFolderPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Templates\Document Themes\Theme Colors\");

        #endregion

        #region Method

        public static void ApplyToPresentation(Presentation presentation, string xmlFilePath)
        {
            var scheme = OfficeColorScheme.FromFilePath(xmlFilePath);
            // When OfficeColorScheme.FromFilePath returns null, both methods return without
            // touching any slide.
            if (scheme == null)
                return;
            foreach (Design design in presentation.Designs.OfType<Design>())
                scheme.Apply(design.SlideMaster.Theme.ThemeColorScheme);
            // Each slide has its own ThemeColorScheme, so slides are updated as well as the
            // masters.
            foreach (Slide slide in presentation.Slides.OfType<Slide>())
                scheme.Apply(slide.ThemeColorScheme);
        }

        public static void ApplyToSlides(List<Slide> slides, string xmlFilePath)
        {
            if (slides == null)
                throw new Exception(Resources.SlideRangeError);
            var scheme = OfficeColorScheme.FromFilePath(xmlFilePath);
            if (scheme == null)
                return;
            foreach (Slide slide in slides)
                scheme.Apply(slide.ThemeColorScheme);
        }

        #endregion
    }
}
