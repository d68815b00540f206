/*
 * View model for a dialog that lists the fonts used by the active PowerPoint presentation and
 * copies the selected fonts' files into a folder. Initialization proposes a folder next to the
 * presentation and restores the open-folder preference. It then gathers font names on a background
 * task and keeps only the fonts whose file path is found. Selection changes re-evaluate, on the
 * main thread, whether export may run. Export copies each selected file inside a Try wrapper that
 * reports progress, then saves the preference and may open the folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ExportFonts.Helpers;
using garriTra.Plugins.ExportFonts.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.IO;
using System.Windows.Forms;

namespace garriTra.Plugins.ExportFonts.ViewModels
{
    public class ExportFontsViewModel: MetroFuncDialogModel
    {
        private ObservableCollection<FontModel> _fonts;

        private string _exportFolderPath;
        private bool _isUseFriendlyName;
        private bool _isOpenExploreAfterDone;

        private ObservableCollection<FontModel> _selectedFonts;

        private IMvxCommand _exportCommand;
        private IMvxCommand _selectExportFolderCommand;
        /// <summary>
        /// Set only by SelectedFontsChanged; it is true while at least one font is selected and
        /// forms half of ExportCommand's can-execute test.
        /// </summary>
        private bool _isExportFontReady;

        public ExportFontsViewModel()
        {
            _isUseFriendlyName = true;

            _fonts = new ObservableCollection<FontModel>();

            _selectedFonts = new ObservableCollection<FontModel>();
            // The handler keeps the export-ready flag in step with additions and removals in the
            // selection.
            _selectedFonts.CollectionChanged += SelectedFontsChanged;
        }

        public ObservableCollection<FontModel> Fonts
        {
            get => _fonts;
            set => SetProperty(ref _fonts, value);
        }

        public ObservableCollection<FontModel> SelectedFonts
        {
            get => _selectedFonts;
            set => SetProperty(ref _selectedFonts, value);
        }

        public string ExportFolderPath
        {
            // A null path reads back as empty, so IsNullOrEmpty and Directory.Exists checks need
            // no separate null test.
            get => _exportFolderPath ?? string.Empty;
            set
            {
                if (SetProperty(ref _exportFolderPath, value))
                {
                    // The command's predicate requires a non-empty path, so a folder change can
                    // enable or disable it.
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsUseFriendlyName
        {
            get => _isUseFriendlyName;
            set => SetProperty(ref _isUseFriendlyName, value);
        }

        public bool IsOpenExploreAfterDone
        {
            get => _isOpenExploreAfterDone;
            set => SetProperty(ref _isOpenExploreAfterDone, value);
        }

        public IMvxCommand SelectExportFolderCommand =>
            _selectExportFolderCommand ?? (_selectExportFolderCommand = new MvxCommand(SelectExportFolder));

        /// <summary>
        /// Created lazily on first access; it can execute only when a font is selected and a folder
        /// path is set.
        /// </summary>
        public IMvxCommand ExportCommand =>
            _exportCommand ?? (_exportCommand = new MvxAsyncCommand(Export, () => _isExportFontReady && !string.IsNullOrEmpty(ExportFolderPath)));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Without an open presentation, no default folder, saved preference or font list is
            // loaded.
            if (ActivePresentation == null)
                return;

            // For example, a presentation named Deck.pptx in C:\Work gives the folder
            // C:\Work\Deck_Fonts.
            ExportFolderPath = Path.Combine(ActivePresentation.Path,
                Path.GetFileNameWithoutExtension(ActivePresentation.Name) + "_Fonts");

            LoadSettings();

            await LoadFonts();
        }

        private void SelectExportFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // Falls back to the presentation folder while the current path does not exist yet,
            // such as the proposed _Fonts folder before the first export.
            dialog.SelectedPath = Directory.Exists(ExportFolderPath) ? ExportFolderPath : ActivePresentation?.Path;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ExportFolderPath = dialog.SelectedPath;
            }
        }

        private async Task Export()
        {
            // This is the live selection collection, not a snapshot.
            var fonts = _selectedFonts;
            if (!fonts.Any())
                return;

            await this.Try(controller =>
            {
                if (string.IsNullOrEmpty(ExportFolderPath))
                    return Task.CompletedTask;

                if (!Directory.Exists(ExportFolderPath))
                {
                    Directory.CreateDirectory(ExportFolderPath);
                }

                for (var i = 0; i < fonts.Count; i++)
                {
                    string name = fonts[i].Name;
                    string sourceFilePath = fonts[i].FilePath;

                    // In friendly mode the copy is named after the font plus the source extension:
                    // font Arial with source arial.ttf gives Arial.ttf. Otherwise the source file
                    // name is kept.
                    string fileName = IsUseFriendlyName ? name + Path.GetExtension(sourceFilePath) : Path.GetFileName(sourceFilePath);

                    if (fileName == null)
                        continue;

                    string file = Path.Combine(ExportFolderPath, fileName);

                    // Progress counts every font, including ones skipped below; the third of four
                    // reports 0.75.
                    controller.SetProgress((i + 1d) / fonts.Count);
                    Thread.Sleep(10);

                    // Missing source files are skipped and existing targets are never overwritten,
                    // so repeated exports keep earlier copies as they are.
                    if (File.Exists(sourceFilePath) && !File.Exists(file))
                    {
                        File.Copy(sourceFilePath, file);
                    }
                }

                // The preference is stored only after the whole copy loop has run without
                // throwing.
                SaveSettings();

                if (IsOpenExploreAfterDone)
                {
                    System.Diagnostics.Process.Start(ExportFolderPath);
                }

                return Task.CompletedTask;
            }, nameof(Export));
        }

        private void LoadSettings()
        {
            var s = SettingsHelper.GetJsonValue<UserSettings>(UserSettings.ExportFontsSettingFile, "");

            // A null result leaves the field's default of false in place.
            if (s != null)
                IsOpenExploreAfterDone = s.IsOpenExploreAfterDone;
        }

        private void SaveSettings()
        {
            SettingsHelper.SetJsonValue(UserSettings.ExportFontsSettingFile, ""
                , new UserSettings(IsOpenExploreAfterDone));
        }

        private async Task LoadFonts()
        {
            await this.Try(async controller =>
            {
                // The COM reads run through Task.Run, and ConfigureAwait(false) means Fonts may be
                // assigned from a pool thread.
                var fonts = await Task.Run(GetPresentationFonts).ConfigureAwait(false);
                Fonts = new ObservableCollection<FontModel>(fonts);
            }, nameof(LoadFonts));
        }

        private void SelectedFontsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //执行在UI进程
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                // Marshalled to the main thread so that CanExecuteChanged reaches bound UI
                // listeners there.
                _isExportFontReady = _selectedFonts.Count > 0;
                ExportCommand.RaiseCanExecuteChanged();
            }, true);
        }

        private List<FontModel> GetPresentationFonts()
        {
            var presentation = ActivePresentation;

            // Names come from the presentation's Fonts collection; fonts2 adds the minor theme
            // fonts of each design's slide master.
            var fonts1 = presentation.Fonts.OfType<Font>().Select(font => font.Name).ToList();
            var fonts2 = presentation.Designs.OfType<Design>().SelectMany(design =>
                design.SlideMaster.Theme.ThemeFontScheme.MinorFont.OfType<Microsoft.Office.Core.ThemeFont>()
                    .Select(font => font.Name));

            // Duplicate names are removed before the path lookup and again by Name afterwards, so
            // each font appears once. Entries without a resolved path or with an empty name are
            // dropped.
            return fonts1.Concat(fonts2).Distinct().Select(CreateFontModel).Where(model => model != null && !string.IsNullOrEmpty(model.Name)).DistinctBy(model => model.Name).ToList();
        }

        internal static FontModel CreateFontModel(string name)
        {
            var fontPath = FontEmbed.GetFontPath(name);
            // A null path yields null, which GetPresentationFonts filters out.
            return fontPath == null ? null : new FontModel(name, fontPath);
        }
    }
}
