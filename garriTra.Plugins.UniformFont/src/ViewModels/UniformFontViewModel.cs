/*
 * Backs a dialog that applies one East Asian font and one Latin font to the active PowerPoint
 * presentation in one of three modes. InitializeViewModel builds the mode list, then loads
 * installed font names on a background thread behind a busy dialog, and only after that restores
 * the last-used fonts and mode. Apply checks the font names and sets the shared _charSet/_font
 * pair. It then rewrites the theme font scheme (Theme), defers to the base text-frame pass
 * (Force), or saves a copy and strips explicit fonts from its Open XML (Core). The choices are
 * saved only when Apply completes without throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.UniformFont.Models;
using garriTra.Plugins.UniformFont.Properties;
using garriTra.Plugins.UniformTextFrame.Shared;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross.Logging;

namespace garriTra.Plugins.UniformFont.ViewModels
{
    public class UniformFontViewModel : UniformTextFrameViewModel
    {
        private readonly IMvxLog _log;
        /// <summary>
        /// Scratch path generated once per instance and reused by every ApplyThemeFont call; the
        /// file is deleted at the end of each call.
        /// </summary>
        private readonly string _filePath;
        private string _eastAsianFont;
        private string _latinFont;
        private ObservableCollection<string> _fonts;
        private bool _isSlideRangeVisible;
        /// <summary>
        /// Written straight to the field during initialization, so no change notification is raised
        /// there; a web file never gets Core mode.
        /// </summary>
        private bool _isWebFile;
        private UniformFontMode _uniformFontMode;
        private ObservableCollection<UniformFontMode> _uniformFontModes;
        private bool _useEastAsianFont;
        private bool _useLatinFont;

        /// <inheritdoc />
        public UniformFontViewModel(IMvxLog log)
        {
            // Both scripts are included by default until the user clears one.
            _useEastAsianFont = true;
            _useLatinFont = true;

            _log = log;

            Header = Resources.RibbonButtonUniformFont_Label;

            _filePath = FileHelper.GenerateRandomFilePath(null);

            // Empty strings rather than null, so Apply's null checks pass even when no saved font
            // was restored.
            _eastAsianFont = string.Empty;
            _latinFont = string.Empty;
        }

        public bool IsWebFile
        {
            get => _isWebFile;
            set => SetProperty(ref _isWebFile, value);
        }

        public bool UseEastAsianFont
        {
            get => _useEastAsianFont;
            set => SetProperty(ref _useEastAsianFont, value);
        }

        public bool UseLatinFont
        {
            get => _useLatinFont;
            set => SetProperty(ref _useLatinFont, value);
        }

        public bool IsSlideRangeVisible
        {
            get => _isSlideRangeVisible;
            set => SetProperty(ref _isSlideRangeVisible, value);
        }

        public string EastAsianFont
        {
            get => _eastAsianFont;
            set => SetProperty(ref _eastAsianFont, value);
        }

        public string LatinFont
        {
            get => _latinFont;
            set => SetProperty(ref _latinFont, value);
        }

        public ObservableCollection<string> Fonts
        {
            get => _fonts;
            set => SetProperty(ref _fonts, value);
        }

        public ObservableCollection<UniformFontMode> UniformFontModes
        {
            get => _uniformFontModes;
            set => SetProperty(ref _uniformFontModes, value);
        }

        public UniformFontMode UniformFontMode
        {
            get => _uniformFontMode;
            set
            {
                // SetProperty returns false when the value is unchanged, so the visibility update
                // only runs on a real change.
                if (!SetProperty(ref _uniformFontMode, value))
                    return;

                // The slide range is shown only for Force, the one mode that goes through the base
                // text-frame pass.
                IsSlideRangeVisible = value == UniformFontMode.Force;
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Force and Theme are always offered; Core is appended below only when the
            // presentation is not a web file.
            UniformFontModes = new ObservableCollection<UniformFontMode> { UniformFontMode.Force, UniformFontMode.Theme };

            #region 更新字体下拉列表
            var presentation = ActivePresentation;
            if (presentation != null)
            {
                var fullName = presentation.FullName;
                try
                {
                    // A local path such as C:\a.pptx gives IsFile true, and an http(s) address
                    // gives false. A bare name that is not a valid absolute URI makes the
                    // constructor throw, and that case counts as local.
                    var uri = new Uri(fullName);
                    _isWebFile = !uri.IsFile;
                }
                catch (Exception)
                {
                    _isWebFile = false;
                }
            }

            if (!_isWebFile)
            {
                UniformFontModes.Add(UniformFontMode.Core);
            }

            // LoadFontsCollection ends by calling LoadSettings, so fonts and mode are restored
            // only once the font list exists.
            await this.Try(LoadFontsCollection, "fail to load system fonts");
            #endregion
        }

        public override async Task Apply()
        {
            // Only null is rejected; an empty name gets through and is applied as is.
            if (EastAsianFont == null)
            {
                throw new Exception(Resources.UniformFont_EastAsianFontIsNull);
            }
            if (LatinFont == null)
            {
                throw new Exception(Resources.UniformFont_LatinFontIsNull);
            }

            var presentation = Application.ActivePresentation;

            // Must run before the switch, because ApplyUniformTextFrame reads _charSet and _font
            // rather than the properties.
            InitFontSetting();

            switch (UniformFontMode)
            {
                case UniformFontMode.Theme:
                    ApplyThemeFont(presentation);
                    // After the theme is changed, every slide is processed with the theme
                    // references chosen by InitFontSetting.
                    await ApplyToSlides(ActiveWindow.Presentation.Slides.OfType<Microsoft.Office.Interop.PowerPoint.Slide>().ToList());
                    break;
                case UniformFontMode.Force:
                    await base.Apply();
                    break;
                case UniformFontMode.Core:
                    ApplyCoreFont(presentation);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            //Save settings
            SaveSettings();
        }

        private void LoadSettings()
        {
            // Stored JSON settings under the same key that SaveSettings writes.
            var userSettings = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, "UniformFontSetting", false, null);

            //加载上一次使用的东亚字体
            var eastAsianFontName = userSettings.EastAsianFontName;
            if (!string.IsNullOrWhiteSpace(eastAsianFontName))
            {
                // A saved name is kept only if it exactly matches an installed font, so an
                // uninstalled font leaves the current value.
                var font = Fonts.FirstOrDefault(f => f == eastAsianFontName);
                if (font != null)
                {
                    EastAsianFont = font;
                }
            }

            //加载上一次使用的西文字体
            var latinFontName = userSettings.LatinFontName;
            if (!string.IsNullOrWhiteSpace(latinFontName))
            {
                var font = Fonts.FirstOrDefault(f => f == latinFontName);
                if (font != null)
                {
                    LatinFont = font;
                }
            }

            // Core is not offered for web files, so a saved Core choice becomes Force there; for
            // example, saved Core with IsWebFile true yields Force.
            UniformFontMode = userSettings.UniformFontMode == UniformFontMode.Core && IsWebFile ? UniformFontMode.Force : userSettings.UniformFontMode;
        }

        private void SaveSettings()
        {
            SettingsHelper.SaveJsonSetting(Settings.Default, "UniformFontSetting", new UserSettings(EastAsianFont, LatinFont, UniformFontMode), false);
        }

        private void ApplyThemeFont(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            var eaFont = EastAsianFont;
            var latFont = LatinFont;

            // Only the first slide master's scheme is edited here; it is then written out and
            // loaded into every design below.
            var thmFontScheme = presentation.SlideMaster.Theme.ThemeFontScheme;

            if (UseEastAsianFont)
            {
                // 修改主题字体
                thmFontScheme.MajorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeEastAsian).Name = eaFont;
                thmFontScheme.MinorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeEastAsian).Name = eaFont;
            }

            if (UseLatinFont)
            {
                // 修改主题字体
                thmFontScheme.MajorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeLatin).Name = latFont;
                thmFontScheme.MinorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeLatin).Name = latFont;
            }


            // 修改主题字体
            thmFontScheme.MajorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeComplexScript).Name = "";
            thmFontScheme.MinorFont.Item(Microsoft.Office.Core.MsoFontLanguageIndex.msoThemeComplexScript).Name = "";


            // Writes the edited scheme to the scratch file so its XML can be edited directly.
            thmFontScheme.Save(_filePath);


            //为了保证在Office2007能够正常应用字体，需要将supplemental标签移除
            var themeDoc = new XmlDocument();
            themeDoc.Load(_filePath);

            var nsmgr = new XmlNamespaceManager(themeDoc.NameTable);
            nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            // Selects every DrawingML font element, i.e. the per-script supplemental entries. Each
            // is removed from its parent, iterating from the last one back to the first.
            var majorFonts = themeDoc.SelectNodes("//a:font", nsmgr);
            if(majorFonts != null)
            {
                for (var i = majorFonts.Count - 1; i >= 0; i--)
                {
                    majorFonts[i].ParentNode?.RemoveChild(majorFonts[i]);
                }
            }

            themeDoc.Save(_filePath);

            foreach (var d in presentation.Designs.OfType<Microsoft.Office.Interop.PowerPoint.Design>())
            {
                // Loading the same file into every design gives all masters the same scheme.
                d.SlideMaster.Theme.ThemeFontScheme.Load(_filePath);
            }

            FileHelper.DeleteFile(_filePath);
        }

        private void ApplyCoreFont(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            var fileName = System.IO.Path.GetFileNameWithoutExtension(presentation.Name);
            // Saves the presentation under a formatted default name; if that fails or is declined,
            // nothing is edited.
            var status = PresentationHelper.TrySaveAs(presentation, string.Format(Resources.UniformFont_DefaultFileName, fileName), out var newSaveFilePath);

            if (!status)
                return;

            var uri = new Uri(newSaveFilePath);
            // The Open XML SDK edits files by path, so a non-file target is skipped.
            if (!uri.IsFile)
                return;


            UpdateFontsInFile(newSaveFilePath);

            // Opens the edited copy so the user sees the result.
            Application.Presentations.Open(newSaveFilePath);
        }

        private void UpdateFontsInFile(string filePath)
        {
            // Opened for editing; the package is written when the using block disposes it.
            using (var presentationDocument = PresentationDocument.Open(filePath, true))
            {
                var presentationPart = presentationDocument.PresentationPart;
                var ppt = presentationPart.Presentation;

                if (ppt.SlideIdList != null)
                {
                    foreach (var slideId in ppt.SlideIdList.OfType<SlideId>())
                    {
                        // Resolves the slide through its relationship id; a missing or non-slide
                        // part is skipped.
                        var slidePart = presentationPart.GetPartById(slideId.RelationshipId) as SlidePart;

                        if (slidePart == null)
                            continue;

                        var shapeTree = slidePart.Slide.CommonSlideData.ShapeTree;

                        UpdateTextFonts(shapeTree);
                    }
                }

                if (ppt.SlideMasterIdList != null)
                {
                    foreach (var slideMasterId in ppt.SlideMasterIdList.OfType<SlideMasterId>())
                    {
                        var slideMasterPart = presentationPart.GetPartById(slideMasterId.RelationshipId) as SlideMasterPart;
                        if (slideMasterPart == null) continue;

                        // Masters and their layouts are cleaned as well as slides, so inherited
                        // placeholder fonts are also cleared.
                        var shapeTree = slideMasterPart.SlideMaster.CommonSlideData.ShapeTree;
                        UpdateTextFonts(shapeTree);

                        if (slideMasterPart.SlideMaster.SlideLayoutIdList == null)
                            continue;

                        foreach (var layoutPart in slideMasterPart.SlideMaster.SlideLayoutIdList.OfType<SlideLayoutId>().Select(layoutId => slideMasterPart.GetPartById(layoutId.RelationshipId)).OfType<SlideLayoutPart>())
                        {
                            shapeTree = layoutPart.SlideLayout.CommonSlideData.ShapeTree;
                            UpdateTextFonts(shapeTree);
                        }
                    }
                }

                UpdateFontsInTheme(ppt);

                ppt.Save();
            }
        }

        /// <summary>
        /// Edits only the theme linked directly from the presentation part; both fonts are set
        /// regardless of UseEastAsianFont and UseLatinFont.
        /// </summary>
        private void UpdateFontsInTheme(Presentation ppt)
        {
            var themePart = ppt.PresentationPart.ThemePart;
            var theme = themePart.Theme;

            var fontScheme = theme.ThemeElements.FontScheme;

            var majorFont = fontScheme.MajorFont;
            // With explicit run and placeholder fonts stripped by UpdateTextFonts, text takes its
            // fonts through inheritance from this scheme.
            majorFont.LatinFont.Typeface = LatinFont;
            majorFont.EastAsianFont.Typeface = EastAsianFont;

            var minorFont = fontScheme.MinorFont;
            minorFont.LatinFont.Typeface = LatinFont;
            minorFont.EastAsianFont.Typeface = EastAsianFont;

            // Per-script supplemental entries are dropped so they cannot override the East Asian
            // face for particular languages.
            majorFont.RemoveAllChildren<SupplementalFont>();
            minorFont.RemoveAllChildren<SupplementalFont>();

        }

        /// <summary>
        /// Set by InitFontSetting just before each Apply; _charSet feeds the East Asian and
        /// complex-script names, _font the ASCII and other names.
        /// </summary>
        private string _charSet;
        private string _font;

        private void InitFontSetting()
        {
            if (UniformFontMode == UniformFontMode.Theme)
            {
                // In Open XML these are the theme references to the minor East Asian and minor
                // Latin fonts, so text follows the theme just rewritten.
                _charSet = "+mn-ea";
                _font = "+mn-lt";
            }
            else
            {
                // In the other modes the chosen font names are written directly.
                _charSet = EastAsianFont;
                _font = LatinFont;
            }
        }

        public override void ApplyUniformTextFrame(dynamic textFrame)
        {
            try
            {
                if (textFrame == null)
                    return;

                if (_useEastAsianFont)
                {
                    // The complex-script name receives the same value as the East Asian name.
                    textFrame.TextRange.Font.NameComplexScript = _charSet;

                    textFrame.TextRange.Font.NameFarEast = _charSet;
                }

                if (_useLatinFont)
                {
                    textFrame.TextRange.Font.NameAscii = _font;

                    textFrame.TextRange.Font.NameOther = _font;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed here, so a failing frame does not stop the
                // caller.
                _log.Error(e, "fail to apply text frame");
            }
        }



        /// <summary>
        /// Removes every Latin, East Asian, complex-script and symbol font element anywhere under
        /// the tree. Each query is copied with ToList first because removing nodes while
        /// enumerating Descendants would break the enumeration.
        /// </summary>
        private void UpdateTextFonts(OpenXmlElement openXmlElement)
        {
            //Remove LatinFont
            foreach (var latinType in openXmlElement.Descendants<LatinFont>().ToList())
            {
                latinType.Remove();
            }
            //Remove EastAsianFont
            foreach (var eastAsianType in openXmlElement.Descendants<EastAsianFont>().ToList())
            {
                eastAsianType.Remove();
            }
            //Remove ComplexScriptFont
            foreach (var complexScriptType in openXmlElement.Descendants<ComplexScriptFont>().ToList())
            {
                complexScriptType.Remove();
            }
            //Remove SymbolFont
            foreach (var symbolType in openXmlElement.Descendants<SymbolFont>().ToList())
            {
                symbolType.Remove();
            }
        }

        private async Task LoadFontsCollection(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(garriTra.Theme.Extensions.Properties.Resources.Loading);
            controller.SetMessage(garriTra.Theme.Extensions.Properties.Resources.PleaseBePatient);

            // Font enumeration runs off the UI thread while the busy dialog is shown.
            IEnumerable<string> fonts = await Task.Run(() => FontFamilyHelper.GetFontNames());

            var orderedFonts = SettingsHelper.LoadJsonSetting(Settings.Default, "UniformFontOrderedList", false, new List<string>());
            var unlistedIndex = orderedFonts.Count;
            if (unlistedIndex > 0)
            {
                // Fonts in the saved list come first in that order, and all others follow in their
                // original order, because OrderBy is stable. For example, saved [B, A] and fonts
                // [A, B, C, D] give keys A=1, B=0, C=2, D=2, so the result is B, A, C, D.
                fonts = fonts.OrderBy(font =>
                {
                    var index = orderedFonts.IndexOf(font);
                    return index <= -1 ? unlistedIndex : index;
                });
            }

            Fonts = new ObservableCollection<string>(fonts);
            // Must follow the assignment above, since LoadSettings looks up saved names in Fonts.
            LoadSettings();
        }
    }
}
