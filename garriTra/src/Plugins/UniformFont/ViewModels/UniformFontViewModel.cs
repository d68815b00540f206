/*
 * Replaces the fonts of the active PowerPoint presentation with a chosen East Asian font and a
 * chosen Latin font, in one of three modes. Theme mode rewrites the theme font scheme of every
 * design through a temporary XML file and then runs the inherited per-slide pass; Force mode
 * defers entirely to the inherited Apply; Core mode saves a copy, strips explicit run fonts from
 * it with the Open XML SDK, rewrites its theme fonts and opens it. The per-text-frame override
 * reads cached font names, so Apply fills that cache before any mode runs. At initialization the
 * installed font list is loaded and ordered by a saved history, and the last settings are
 * restored; they are saved again after a successful Apply.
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
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.UniformFont.Models;
using garriTra.Plugins.UniformTextFrame.Shared;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using File = System.IO.File;
using Path = System.IO.Path;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Presentation = DocumentFormat.OpenXml.Presentation.Presentation;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace garriTra.Plugins.UniformFont.ViewModels
{
    public class UniformFontViewModel : UniformTextFrameViewModel
    {
        private readonly string _themeFontFile;

        private string _targetEastAsianFont;

        /// <summary>
        /// Null until InitializeCacheFonts runs in Apply; while null, ApplyUniformTextFrame leaves
        /// East Asian and complex-script names untouched. _cacheLatinLatinFont plays the same role
        /// for Latin names.
        /// </summary>
        private string _cacheEastAsianFont = null;

        private string _targetLatinFont;

        private string _cacheLatinLatinFont = null;

        private ObservableCollection<string> _fonts = new ObservableCollection<string>();

        private bool _isSlideRangeVisible = false;

        private bool _useEastAsianFont = true;

        private bool _useLatinFont = true;

        private UniformFontMode _uniformFontMode;

        public UniformFontViewModel(ILogger logger) : base(logger)
        {
            Title = "<title>";
            // One unique temp path per view model instance, reused by every Theme-mode run;
            // UniformSystemFont deletes the file at the end of each run.
            _themeFontFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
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
            get => _targetEastAsianFont;
            set => SetProperty(ref _targetEastAsianFont, value);
        }

        public string LatinFont
        {
            get => _targetLatinFont;
            set => SetProperty(ref _targetLatinFont, value);
        }

        public ObservableCollection<string> Fonts
        {
            get => _fonts;
            set => SetProperty(ref _fonts, value);
        }

        public Type UniformFontModeType
        {
            get => typeof(UniformFontMode);
        }

        public UniformFontMode UniformFontMode
        {
            get => _uniformFontMode;
            set
            {
                if (SetProperty(ref _uniformFontMode, value))
                {
                    // The slide range selector is only shown for Force mode, and every mode change
                    // through this setter keeps that flag in step.
                    IsSlideRangeVisible = value == UniformFontMode.Force;
                }
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // GetFonts receives the busy dialog controller through the Try helper and ends by
            // restoring saved settings, so those settings can only match fonts once the list
            // exists.
            await this.Try(GetFonts, "<loading>");
        }

        public override async Task Apply()
        {
            // Both fonts are required even when UseEastAsianFont or UseLatinFont is off, since
            // Remenber stores both names.
            if (string.IsNullOrEmpty(_targetEastAsianFont))
            {
                throw new System.Exception(LocalizationContext.UniformFontViewModel_EastAsianFontIsNull);
            }

            if (string.IsNullOrEmpty(_targetLatinFont))
            {
                throw new System.Exception(LocalizationContext.UniformFontViewModel_LatinFontIsNull);
            }

            var ppApp = Application;
            var pptPres = ppApp?.ActivePresentation;
            if (pptPres == null)
            {
                return;
            }

            var pptPath = pptPres.FullName;
            bool isCorpusFile = false;
            try
            {
                // A FullName that parses as a non-file URI, such as an http address, marks a
                // presentation not stored on the local file system; a name that does not parse as
                // an absolute URI, as for an unsaved presentation, falls into the catch and counts
                // as local.
                isCorpusFile = !new Uri(pptPath).IsFile;
            }
            catch (Exception)
            {
                isCorpusFile = false;
            }

            // Core mode edits a saved copy on disk with the Open XML SDK, so it is refused for
            // presentations that are not local files.
            if (isCorpusFile && UniformFontMode == UniformFontMode.Core)
            {
                throw new Exception(LocalizationContext.UniformFontViewModel_NotForceFile);
            }

            // Must precede the switch: the per-frame override reads the cached names, and in Theme
            // mode they are set to fixed strings rather than the user's choice.
            InitializeCacheFonts();
            switch (UniformFontMode)
            {
                case UniformFontMode.Theme:
                    UniformSystemFont(pptPres);
                    await ApplyToSlides(Application.ActivePresentation.Slides.OfType<Slide>().ToList());
                    break;
                case UniformFontMode.Force:
                    await base.Apply();
                    break;
                case UniformFontMode.Core:
                    UniformCoreFont(pptPres);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Reached only when the chosen mode finished without throwing, so failed runs do not
            // overwrite the saved settings.
            Remenber();
        }

        /// <summary>
        /// 统一程序字体
        /// </summary>
        private void UniformProgramFont(Presentation pres)
        {
            // Any missing link in the package, theme or font scheme chain ends the method without
            // changes.
            FontScheme fontScheme = pres.PresentationPart?.ThemePart?.Theme.ThemeElements?.FontScheme;
            if (fontScheme == null)
            {
                return;
            }

            MajorFont majorFont = fontScheme.MajorFont;
            if (majorFont != null)
            {
                if (majorFont.LatinFont != null)
                {
                    // Only typefaces that already exist in the scheme are replaced; missing Latin
                    // or East Asian entries are not created.
                    majorFont.LatinFont.Typeface = LatinFont;
                }

                if (majorFont.EastAsianFont != null)
                {
                    majorFont.EastAsianFont.Typeface = EastAsianFont;
                }

                // Supplemental fonts map individual scripts to their own typefaces; removing them
                // leaves the Latin and East Asian entries as the only theme fonts.
                majorFont.RemoveAllChildren<SupplementalFont>();
            }

            MinorFont minorFont = fontScheme.MinorFont;
            if (minorFont == null)
            {
                return;
            }

            if (minorFont.LatinFont != null)
            {
                minorFont.LatinFont.Typeface = LatinFont;
            }

            if (minorFont.EastAsianFont != null)
            {
                minorFont.EastAsianFont.Typeface = EastAsianFont;
            }

            minorFont.RemoveAllChildren<SupplementalFont>();
        }

        private void InitializeCacheFonts()
        {
            // In Theme mode the frames get fixed theme font names instead of the selected fonts,
            // because the selected fonts have been written into the theme itself.
            if (_uniformFontMode == UniformFontMode.Theme)
            {
                _cacheEastAsianFont = "<theme east asian font>";
                _cacheLatinLatinFont = "<theme latin font>";
                return;
            }

            _cacheEastAsianFont = EastAsianFont;
            _cacheLatinLatinFont = LatinFont;
        }

        /// <summary>
        /// 统一设置系统字体
        /// </summary>
        private void UniformSystemFont(PowerPoint.Presentation pres)
        {
            string themeEastAsianFont = EastAsianFont;
            string themeLatinFont = LatinFont;

            // Edits go through the first slide master's theme; the result is then saved to XML and
            // loaded into every design below.
            ThemeFontScheme fontSchemeType = pres.SlideMaster.Theme.ThemeFontScheme;
            if (UseEastAsianFont)
            {
                fontSchemeType.MajorFont[MsoFontLanguageIndex.msoThemeEastAsian].Name = themeEastAsianFont;
                fontSchemeType.MinorFont[MsoFontLanguageIndex.msoThemeEastAsian].Name = themeEastAsianFont;
            }

            if (UseLatinFont)
            {
                fontSchemeType.MajorFont[MsoFontLanguageIndex.msoThemeLatin].Name = themeLatinFont;
                fontSchemeType.MinorFont[MsoFontLanguageIndex.msoThemeLatin].Name = themeLatinFont;
            }

            // Complex-script theme fonts are cleared, so that script has no theme-defined
            // typeface.
            fontSchemeType.MajorFont[MsoFontLanguageIndex.msoThemeComplexScript].Name = "";
            fontSchemeType.MinorFont[MsoFontLanguageIndex.msoThemeComplexScript].Name = "";
            fontSchemeType.Save(_themeFontFile);

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(_themeFontFile);

            XmlNamespaceManager xNsmgr = new XmlNamespaceManager(xDoc.NameTable);
            xNsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            // Default run properties in the saved scheme XML are removed before it is loaded into
            // the designs.
            XmlNodeList defRPrXmlNodeList = xDoc.SelectNodes("//a:defRPr", xNsmgr);
            if (defRPrXmlNodeList != null)
            {
                // Walking backwards means removing an item does not shift the positions of items
                // not yet visited.
                for (int i = defRPrXmlNodeList.Count - 1; i >= 0; i--)
                {
                    XmlNode parentNode = defRPrXmlNodeList.Item(i).ParentNode;
                    if (parentNode is null)
                    {
                        continue;
                    }

                    parentNode.RemoveChild(defRPrXmlNodeList.Item(i));
                }
            }

            xDoc.Save(_themeFontFile);
            var designs = pres.Designs.OfType<PowerPoint.Design>();
            // Loading the same file into each design gives every slide master the same font
            // scheme, not only the first master edited above.
            foreach (var designType in designs)
            {
                designType.SlideMaster.Theme.ThemeFontScheme.Load(_themeFontFile);
            }

            File.Delete(_themeFontFile);
        }

        private void UniformCoreFont(PowerPoint.Presentation pres)
        {
            // The copy's name is built from the localized pattern and the original name without
            // its extension; the open presentation itself is never modified in this mode.
            string fileName = Path.GetFileNameWithoutExtension(pres.Name);
            string savePath = null;
            if (!pres.TrySaveAs(string.Format(LocalizationContext.UniformFontViewModel_CopyFileName, fileName), out savePath))
            {
                // If the save-as does not succeed, Core mode stops without error and Apply still
                // goes on to save settings.
                return;
            }

            if (!new Uri(savePath).IsFile)
            {
                return;
            }

            UniformDocumentFont(savePath);
            PowerPoint.Application ppApp = Application;
            if (ppApp == null)
            {
                return;
            }

            // Opens the edited copy as a normal, titled, windowed presentation; the arguments are
            // ReadOnly false, Untitled false and WithWindow true.
            ppApp.Presentations.Open(savePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
        }

        private void UniformDocumentFont(string filePath)
        {
            PresentationPart presentationPart;
            Presentation presentation;
            using (PresentationDocument document = PresentationDocument.Open(filePath, true))
            {
                presentationPart = document.PresentationPart;
                presentation = presentationPart?.Presentation;
                if (presentation == null)
                {
                    return;
                }

                // The local iterator is lazy and runs inside the using block, so every shape tree
                // is edited while the document is still open for writing.
                IEnumerable<ShapeTree> shapeTrees = EnumerateSlideShapeTrees();
                if (shapeTrees != null)
                {
                    foreach (ShapeTree shapeTree in shapeTrees)
                    {
                        // Removing the explicit font elements lets the text fall back to the theme
                        // fonts that UniformProgramFont sets next.
                        SetThemeFont(shapeTree);
                    }
                }

                UniformProgramFont(presentation);
                presentation.Save();
            }

            IEnumerable<ShapeTree> EnumerateSlideShapeTrees()
            {
                // Slides come first, then each master followed by its layouts; entries with no
                // relationship id, a part of the wrong type or no shape tree are skipped.
                IEnumerable<SlideId> slideIds = presentation.SlideIdList?.OfType<SlideId>();
                if (slideIds != null)
                {
                    foreach (SlideId slideId in slideIds)
                    {
                        if (slideId.RelationshipId?.Value == null)
                        {
                            continue;
                        }

                        SlidePart slidePart = presentationPart?.GetPartById(slideId.RelationshipId.Value) as SlidePart;
                        if (slidePart == null)
                        {
                            continue;
                        }

                        if (slidePart.Slide.CommonSlideData?.ShapeTree == null)
                        {
                            continue;
                        }

                        yield return slidePart.Slide.CommonSlideData.ShapeTree;
                    }
                }

                IEnumerable<SlideMasterId> masterIds = presentation.SlideMasterIdList?.OfType<SlideMasterId>();
                if (masterIds == null)
                {
                    yield break;
                }

                foreach (SlideMasterId masterId in masterIds)
                {
                    if (masterId.RelationshipId?.Value == null)
                    {
                        continue;
                    }

                    SlideMasterPart masterPart = presentationPart?.GetPartById(masterId.RelationshipId.Value) as SlideMasterPart;
                    if (masterPart == null)
                    {
                        continue;
                    }

                    if (masterPart.SlideMaster.CommonSlideData?.ShapeTree == null)
                    {
                        continue;
                    }

                    yield return masterPart.SlideMaster.CommonSlideData.ShapeTree;

                    // Layout parts are resolved relative to their master part; the lambda returns
                    // null for any unusable layout, and those nulls are filtered out by the
                    // ShapeTree cast below.
                    IEnumerable<OpenXmlElement> layoutShapeTrees = masterPart.SlideMaster.SlideLayoutIdList?
                        .OfType<SlideLayoutId>()
                        .Select(layoutId =>
                        {
                            if (layoutId.RelationshipId?.Value == null)
                            {
                                return null;
                            }

                            SlideLayoutPart layoutPart = masterPart.GetPartById(layoutId.RelationshipId.Value) as SlideLayoutPart;
                            if (layoutPart == null)
                            {
                                return null;
                            }

                            CommonSlideData commonSlideData = layoutPart.SlideLayout.CommonSlideData;
                            if (commonSlideData == null)
                            {
                                return null;
                            }

                            return commonSlideData.ShapeTree;
                        });
                    if (layoutShapeTrees == null)
                    {
                        continue;
                    }

                    foreach (OpenXmlElement element in layoutShapeTrees)
                    {
                        ShapeTree layoutShapeTree = element as ShapeTree;
                        if (layoutShapeTree == null)
                        {
                            continue;
                        }

                        yield return layoutShapeTree;
                    }
                }
            }
        }

        /// <summary>
        /// Sets one text frame's fonts from the cached names; the East Asian name is also used as
        /// the complex-script font, and the Latin name is applied both as ASCII and as the general
        /// font name.
        /// </summary>
        public override void ApplyUniformTextFrame(dynamic textFrame)
        {
            if (textFrame == null)
                return;
            if (_useEastAsianFont && _cacheEastAsianFont != null)
            {
                textFrame.TextRange.Font.NameFarEast = _cacheEastAsianFont;
                textFrame.TextRange.Font.NameComplexScript = _cacheEastAsianFont;
            }

            // Each half is gated separately by its Use flag and by the cache having been filled.
            if (!_useLatinFont || _cacheLatinLatinFont == null)
                return;
            textFrame.TextRange.Font.NameAscii = _cacheLatinLatinFont;
            textFrame.TextRange.Font.Name = _cacheLatinLatinFont;
        }

        private void LoadRemenber()
        {
            // Reads the settings object saved by Remenber under the same section and key.
            var settings = Helpers.SettingsHelper.SettingsHelper.GetJsonValue<UserSettings>("plugin.uniformfont",
                "settings");
            if (settings == null)
            {
                return;
            }
            string savedEastAsianFont = settings.EastAsianFontName;
            if (!string.IsNullOrEmpty(savedEastAsianFont))
            {
                // A saved name is restored only if it exactly matches an entry in Fonts, so
                // uninstalled fonts leave the current choice unchanged.
                string fontFamily =
                    Fonts.FirstOrDefault(x => x.Equals(savedEastAsianFont));
                if (fontFamily != null)
                {
                    EastAsianFont = fontFamily;
                }
            }

            string savedLatinFont = settings.LatinFontName;
            if (!string.IsNullOrEmpty(savedLatinFont))
            {
                string fontFamily = Fonts.FirstOrDefault(x => x.Equals(savedLatinFont));
                if (fontFamily != null)
                {
                    LatinFont = fontFamily;
                }
            }

            // The mode is restored unconditionally, and going through the setter also updates
            // IsSlideRangeVisible.
            UniformFontMode = settings.UniformFontMode;
        }

        private void Remenber()
        {
            // Guards against saving half a selection; Apply has already rejected empty names
            // before reaching here.
            if (_targetEastAsianFont == null || _targetLatinFont == null)
            {
                return;
            }

            Helpers.SettingsHelper.SettingsHelper.SetJsonValue("plugin.uniformfont", "settings",
                new UserSettings(_targetEastAsianFont, _targetLatinFont, UniformFontMode));
        }

        /// <summary>
        /// 设置主题字体
        /// </summary>
        private void SetThemeFont(OpenXmlElement a)
        {
            // Removes all four kinds of explicit font elements below the given element, so its
            // text follows the theme fonts.
            SetThemeFont<LatinFont>(a);
            SetThemeFont<EastAsianFont>(a);
            SetThemeFont<ComplexScriptFont>(a);
            SetThemeFont<SymbolFont>(a);
        }

        private void SetThemeFont<T>(OpenXmlElement a) where T : OpenXmlElement
        {
            // The descendants are copied to a list first, because removing elements while lazily
            // walking the tree would disturb the enumeration.
            foreach (T openXmlElement in a.Descendants<T>().ToList())
            {
                openXmlElement.Remove();
            }
        }

        private async Task GetFonts(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(LocalizationContext.UniformFontViewModel_Processing);
            controller.SetMessage(LocalizationContext.UniformFontViewModel_LoadFonts);
            // Font names are gathered on a worker thread; with ConfigureAwait(false), the rest of
            // this method may continue off the calling thread.
            var fonts = await Task.Run(FontFamilyHelper.GetFontNames).ConfigureAwait(false);
            // 读取历史字体信息, 实现优先顺序排序
            var list = Helpers.SettingsHelper.SettingsHelper.GetJsonValue<List<string>>("plugin.uniformfont",
                "fonts") ?? new List<string>();
            // Fonts not in the history get the history length as their key, which places them
            // after every listed font.
            var defaultIndex = list.Count;
            if (defaultIndex > 0)
            {
                // OrderBy is stable, so fonts with equal keys keep their original order. For
                // example, with history [B, A] and fonts [A, C, B], the keys are A=1, C=2 and B=0,
                // so the result is B, A, C.
                fonts = fonts.OrderBy(s =>
                {
                    var index = list.IndexOf(s);
                    return index > -1 ? index : defaultIndex;
                });
            }

            Fonts = new ObservableCollection<string>(fonts);
            // Runs after Fonts is replaced, because restoring a saved name requires a match in the
            // new list.
            LoadRemenber();
        }
    }
}
