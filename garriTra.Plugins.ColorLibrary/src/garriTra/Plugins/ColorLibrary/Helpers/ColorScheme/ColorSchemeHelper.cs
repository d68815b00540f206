/*
 * Applies a color scheme read from an XML file to a PowerPoint presentation or to chosen slides.
 * Both entry points load the model first and return without changes when loading yields null.
 */
using garriTra.Controls.Properties;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace garriTra.Plugins.ColorLibrary.Helpers.ColorScheme
{
    public static class ColorSchemeHelper
    {
        /// <summary>
        /// Resolved once, when the type initializes, under the user's roaming application data
        /// folder.
        /// </summary>
        public static readonly string UserColorSchemeFolerPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "lorneRixAddIn", "ColorSchemes");

        public static void ApplyToPresentation(Presentation presentation, string xmlFilePath)
        {
            var userColorScheme = OfficeColorSchemeModel.FromXmlFilePath(xmlFilePath);
            if (userColorScheme == null)
            {
                return;
            }

            foreach (Design design in presentation.Designs.Cast<Design>())
            {
                userColorScheme.ColorScheme.Apply(design.SlideMaster.Theme.ThemeColorScheme);
            }

            // Each slide exposes its own ThemeColorScheme, and it is set here as well as the
            // masters' scheme.
            foreach (Slide slide in presentation.Slides.Cast<Slide>())
            {
                userColorScheme.ColorScheme.Apply(slide.ThemeColorScheme);
            }
        }

        public static void ApplyToSlides(IEnumerable<Slide> slides, string xmlFilePath)
        {
            // A null sequence throws, but an unloadable file only returns and an empty sequence
            // changes nothing.
            if (slides == null)
            {
                throw new Exception(Resources.Library_SlideRangeError);
            }
            var userColorScheme = OfficeColorSchemeModel.FromXmlFilePath(xmlFilePath);
            if (userColorScheme == null)
            {
                return;
            }
            foreach (Slide slide in slides)
            {
                userColorScheme.ColorScheme.Apply(slide.ThemeColorScheme);
            }
        }
    }
}
