/*
 * Applies a chosen East Asian font and Latin font to text frames in the active PowerPoint
 * presentation, and in one mode also rewrites the theme fonts of every design. Apply first works
 * out the names that ApplyUniformTextframe writes: theme font references when the whole
 * presentation is targeted, otherwise the plain family names. In whole-presentation mode it saves
 * the slide master's font scheme to a temporary XML file, strips its per-script font entries and
 * loads the result into each design. The choices are saved to settings, and LoadSettings restores
 * them by matching names against installed font families.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Logger;
using garriTra.Plugins.StandardSpecification.Models;
using garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformTextFrame;
using Microsoft.Office.Core;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Application = garriTra.Helpers.ApplicationHelper.Application;

namespace garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformFont
{
    public partial class UniformFontViewModel : UniformTextFrameViewModel
    {
        public UniformFontViewModel()
            : this(null)
        {
        }

        #region properties

        public bool UseEastAsianFont
        {
            get { return _useEastAsianFont; }
            set { Set(()=>UseEastAsianFont, ref _useEastAsianFont, value); }
        }

        public bool UseLatinFont
        {
            get { return _useLatinFont; }
            set { Set(()=>UseLatinFont, ref _useLatinFont, value); }
        }

        public FontFamily EastAsianFont
        {
            get { return _eastAsianFont; }
            set { Set(()=>EastAsianFont, ref _eastAsianFont, value); }
        }

        public FontFamily LatinFont
        {
            get { return _latinFont; }
            set { Set(()=>LatinFont, ref _latinFont, value); }
        }

        public string EastAsianFontName
        {
            get { return _eastAsianFontName; }
            set { Set(()=>EastAsianFontName, ref _eastAsianFontName, value); }
        }

        public string LatinFontName
        {
            get { return _latinFontName; }
            set { Set(()=>LatinFontName, ref _latinFontName, value); }
        }

        public UniformFontMode UniformFontMode
        {
            get { return _uniformFontMode; }
            set { Set(()=>UniformFontMode, ref _uniformFontMode, value); }
        }

        /// <summary>
        /// A new list of installed families is built on every read, so each lookup in LoadSettings
        /// enumerates the system fonts again.
        /// </summary>
        public static List<FontFamily> FontNameList
        {
            get { return FontFamily.Families.ToList(); }
        }


        #endregion

        #region public methods

        public override void Apply()
        {
            var presentation = Application.ActivePresentation;
            // This runs in every mode and before the theme is rewritten; the names it sets are the
            // ones later written into text frames.
            GenerateThemeFontXml();
            if (UniformFontMode == UniformFontMode.ApplyToWholePresentation)
            {
                GenerateThemeFontScheme(presentation);
            }

            // Settings are saved before base.Apply runs, so the choice is persisted even if
            // applying to frames fails later.
            SaveSettings();
            base.Apply();
        }



        private void GenerateThemeFontScheme(Presentation presentation)
        {
            var eastAsianFont = EastAsianFont.Name;
            var latinFont = LatinFont.Name;
            var themeFontScheme = presentation.SlideMaster.Theme.ThemeFontScheme;
            // Major (heading) and minor (body) fonts get the same pair, and the complex-script
            // slot is emptied in both.
            themeFontScheme.MajorFont.Item(MsoFontLanguageIndex.msoThemeLatin).Name = latinFont;
            themeFontScheme.MajorFont.Item(MsoFontLanguageIndex.msoThemeEastAsian).Name = eastAsianFont;
            themeFontScheme.MajorFont.Item(MsoFontLanguageIndex.msoThemeComplexScript).Name = string.Empty;
            themeFontScheme.MinorFont.Item(MsoFontLanguageIndex.msoThemeLatin).Name = latinFont;
            themeFontScheme.MinorFont.Item(MsoFontLanguageIndex.msoThemeEastAsian).Name = eastAsianFont;
            themeFontScheme.MinorFont.Item(MsoFontLanguageIndex.msoThemeComplexScript).Name = string.Empty;
            // The scheme goes through a file so it can be edited as DrawingML XML and then loaded
            // back.
            themeFontScheme.Save(TempXmlFilePath);
            var doc = new XmlDocument();
            doc.Load(TempXmlFilePath);
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            // a:font elements are the per-script overrides inside the major and minor font lists;
            // removing them leaves only the latin, ea and cs entries set above. Removal runs from
            // the last index down so that detaching a node cannot shift the indices still to be
            // visited.
            var nodes = doc.SelectNodes("//a:font", nsmgr);
            if (nodes != null)
                for (var i = nodes.Count - 1; i >= 0; i--)
                    nodes[i].ParentNode?.RemoveChild(nodes[i]);

            doc.Save(TempXmlFilePath);

            //load the theme font scheme to every design
            foreach (Design design in presentation.Designs)
            {
                // Each design's scheme wrapper is released right after loading, so COM references
                // do not pile up across designs.
                var customTheme = design.SlideMaster.Theme.ThemeFontScheme;
                customTheme.Load(TempXmlFilePath);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(customTheme);
            }

            // The file is deleted only after every design has loaded it; an exception earlier
            // leaves it on disk.
            FileHelper.DeleteFile(TempXmlFilePath);
        }

        private void GenerateThemeFontXml()
        {
            switch (_uniformFontMode)
            {
                case UniformFontMode.ApplyToWholePresentation:
                    // These are DrawingML references to the theme's minor East Asian and minor
                    // Latin fonts, so text follows the theme that GenerateThemeFontScheme has just
                    // updated.
                    EastAsianFontName = "+mn-ea";
                    LatinFontName = "+mn-lt";
                    break;
                default:
                    // Other modes write literal family names, so EastAsianFont and LatinFont must
                    // be set by this point.
                    EastAsianFontName = EastAsianFont.Name;
                    LatinFontName = LatinFont.Name;
                    break;
            }
        }

        /// <summary>
        /// textFrame is late-bound. Any failure is logged and not rethrown, so the caller carries
        /// on.
        /// </summary>
        public override void ApplyUniformTextframe(dynamic textFrame)
        {
            try
            {
                if (textFrame == null)
                    return;
                if (_useEastAsianFont)
                {
                    // The East Asian choice also fills the complex-script name.
                    textFrame.TextRange.Font.NameComplexScript = EastAsianFontName;
                    textFrame.TextRange.Font.NameFarEast = EastAsianFontName;
                }

                if (_useLatinFont)
                {
                    // The Latin choice fills both the ASCII and the "other" name.
                    textFrame.TextRange.Font.NameAscii = LatinFontName;
                    textFrame.TextRange.Font.NameOther = LatinFontName;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "error to apply text frame");
            }
        }

        private void LoadSettings()
        {
            try
            {
                var settings = Properties.Settings.Default.LoadSettings<UniformFontUserSettings>("UniformFontSetting");
                if(settings==null)
                    return;
                // If a saved name is not among the installed families, the current font stays as
                // it is.
                var font1 = FontNameList.FirstOrDefault(font => font.Name == settings.EastAsianFontName);
                if (font1 != null)
                    EastAsianFont = font1;
                var font2 = FontNameList.FirstOrDefault(font => font.Name == settings.LatinFontName);
                if (font2 != null)
                    LatinFont = font2;

                // The mode is restored even if neither font was found.
                UniformFontMode = settings.UniformFontMode;

            }
            catch (Exception)
            {
                // Any failure while reading clears the stored setting, so the bad value is not
                // read again.
                Properties.Settings.Default.UniformFontSetting = null;
            }
        }

        /// <summary>
        /// The new settings object is also assigned to UniformFontUserSettings before saving; the
        /// names come from the font families, so both must be non-null.
        /// </summary>
        private void SaveSettings()
            => Properties.Settings.Default.SaveSettings("UniformFontSetting",
                UniformFontUserSettings = new UniformFontUserSettings()
                {
                    EastAsianFontName = EastAsianFont.Name,
                    LatinFontName = LatinFont.Name,
                    UniformFontMode = UniformFontMode
                }
            );

        #endregion
    }
}
