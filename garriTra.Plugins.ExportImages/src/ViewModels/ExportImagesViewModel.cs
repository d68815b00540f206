/*
 * Backs a dialog that exports slides of the active presentation as image files. The stored width
 * and Explorer flag are loaded during initialization and saved only after an export completes. The
 * Slides list is assigned by the caller and gates the export command. The command runs
 * ExportImages under a busy dialog. ExportImages filters out hidden slides if asked, prompts for a
 * target file, then writes one file or a folder of numbered images, with the height derived from
 * the slide aspect ratio.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ExportImages.Models;
using garriTra.Plugins.ExportImages.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using ThemeResources = garriTra.Theme.Extensions.Properties.Resources;

#endregion

namespace garriTra.Plugins.ExportImages.ViewModels
{
    public class ExportImagesViewModel : MetroFuncDialogModel
    {
        #region Fields

        private IMvxCommand _exportCommand;
        private string _exportFolder;
        /// <summary>
        /// Slide height divided by slide width, set in InitializeViewModel; with no active
        /// presentation it stays 0, so the computed export height is 0.
        /// </summary>
        private double _imageHeightToWidthRatio;
        private int _imageWidth;
        private bool _includeHiddenSlides;
        private bool _isOpenExploreAfterDone;
        private List<Slide> _slides;

        /// <summary>
        /// Bounds, step and display format for the width, exposed read-only below; the format
        /// prints the value with no decimal places.
        /// </summary>
        private readonly double _imageWidthMinimum = 100;
        private readonly double _imageWidthMaximum = 5000;
        private readonly double _imageWidthInterval = 1;
        private readonly string _imageWidthStringFormat = "{0:0}";

        #endregion

        #region CTor

        public ExportImagesViewModel()
        {
            Header = Resources.RibbonButtonExportImages_Label;
        }

        #endregion

        #region Properties

        public int ImageWidth
        {
            get => _imageWidth;
            set => SetProperty(ref _imageWidth, value);
        }

        public bool IsOpenExploreAfterDone
        {
            get => _isOpenExploreAfterDone;
            set => SetProperty(ref _isOpenExploreAfterDone, value);
        }

        public double ImageWidthMinimum => _imageWidthMinimum;

        public double ImageWidthMaximum => _imageWidthMaximum;

        public double ImageWidthInterval => _imageWidthInterval;

        public string ImageWidthStringFormat => _imageWidthStringFormat;

        public bool IncludeHiddenSlides
        {
            get => _includeHiddenSlides;
            set => SetProperty(ref _includeHiddenSlides, value);
        }

        public List<Slide> Slides
        {
            get => _slides;
            set
            {
                // CanExecuteChanged fires only when SetProperty reports a different list, so
                // editing the same list in place does not re-evaluate the command.
                if (SetProperty(ref _slides, value)) ExportCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Created on first access and then reused; the async command asks Export_OnCanExecute
        /// whether it may run.
        /// </summary>
        public IMvxCommand ExportCommand => _exportCommand ?? (_exportCommand = new MvxAsyncCommand(Export_OnExecute, Export_OnCanExecute));

        #endregion

        #region Overridden Methods

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            LoadSettings();

            // With slides 720 wide and 540 high the ratio is 0.75, so a width of 1024 later yields
            // a height of 768.
            if (ActivePresentation != null)
            {
                var height = ActivePresentation.PageSetup.SlideHeight;
                var width = ActivePresentation.PageSetup.SlideWidth;
                _imageHeightToWidthRatio = height / width;
            }
        }

        #endregion

        #region Private Methods

        #region Command Actions

        /// <summary>
        ///     CanExecute of ExportCommand
        /// </summary>
        private bool Export_OnCanExecute()
        {
            // A null or empty slide list disables export.
            return Slides != null && Slides.Any();
        }

        private async Task Export_OnExecute()
        {
            // Try hands ExportImages the busy-dialog controller and takes the message shown if the
            // export fails.
            await this.Try(async controller => { await ExportImages(controller); }, "fail to export images");
        }

        #endregion

        #region Settings

        private void LoadSettings()
        {
            // The stored width and Explorer flag are copied into the bound properties, whose
            // setters notify the view.
            var result = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, nameof(Settings.ExportImagesSettings), false,
                null);
            ImageWidth = result.ImageWidth;
            IsOpenExploreAfterDone = result.IsOpenExploreAfterDone;
        }

        private void SaveSettings()
        {
            // Reached only at the end of a completed export, so a cancelled or failed run leaves
            // stored settings unchanged.
            SettingsHelper.SaveJsonSetting(Settings.Default, nameof(Settings.ExportImagesSettings),
                new UserSettings(ImageWidth, IsOpenExploreAfterDone));
        }

        #endregion

        #region Methods

        private async Task ExportImages(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(ThemeResources.Exporting);
            controller.SetMessage(ThemeResources.PleaseBePatient);
            // Counts every slide before hidden ones are filtered; this count, not the filtered
            // one, chooses single-file or folder output below.
            var total = Slides.Count;

            // Filtered into a local list, so the chosen slides, hidden ones included, stay for a
            // later export or a cancelled dialog.
            var includedSlides = _slides.Where(ValidateSlide).ToList();

            var defaultFileName = Path.GetFileNameWithoutExtension(ActivePresentation?.Name);
            // FilterIndex is 1-based, so the second entry of the resource filter is preselected;
            // the presentation's name without extension and its folder seed the dialog.
            var saveFileDialog = new SaveFileDialog
                {
                    Filter = Resources.ExportImages_Filter,
                    FilterIndex = 2,
                    Title = ThemeResources.SaveAsTo,
                    FileName = defaultFileName,
                    InitialDirectory = ActivePresentation?.Path
                };
            // Returning here, before SetCancelable and any folder creation, leaves the disk
            // untouched when the dialog is dismissed.
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
            var fullPath = saveFileDialog.FileName;
            var directoryName = Path.GetDirectoryName(fullPath);
            var fileName = Path.GetFileNameWithoutExtension(fullPath);
            // The chosen extension sets the export format: ".png" loses its dot and is upper-cased
            // to "PNG".
            var extensionName = Path.GetExtension(fullPath);
            // ReSharper disable once PossiblyMistakenUseOfParamsMethod
            var saveFormat = extensionName?.TrimStart('.').ToUpper(); // Format: "PNG" | "JPG" 

            controller.SetCancelable(true);

            string path;
            string fileNamePrefix;

            // One slide goes straight to the chosen file; otherwise a folder named after the file
            // is made beside it, so picking Deck.png for three slides writes 1.png, 2.png and
            // 3.png into a new Deck folder.
            if (total == 1)
            {
                _exportFolder = string.Empty;
                path = directoryName;
                fileNamePrefix = fileName;
            }
            else
            {
                _exportFolder = Path.Combine(directoryName ?? string.Empty, fileName);
                DirectoryHelper.CreateDirectory(_exportFolder);
                path = _exportFolder;
                fileNamePrefix = string.Empty;
            }

            var exportSlides = includedSlides;
            var exportTotal = exportSlides.Count;
            int exportWidth = ImageWidth;
            // The int cast truncates: width 1000 at a 0.5625 ratio gives height 562.
            int exportHeight = (int)(ImageWidth * _imageHeightToWidthRatio);

            var exportCounter = 0;
            foreach (var slide in exportSlides)
            {
                // Cancelling stops before the next slide; files already written remain, and
                // neither Explorer nor SaveSettings runs.
                if (controller.IsCanceled) return;
                // An empty prefix marks folder mode, where files are named by SlideIndex, so
                // skipped hidden slides leave gaps in the numbering.
                var exportFileName = string.IsNullOrEmpty(fileNamePrefix)
                    ? $"{slide.SlideIndex}{extensionName}"
                    : $"{fileNamePrefix}{extensionName}";
                var slidePath = Path.Combine(path ?? string.Empty, exportFileName);
                slide.Export(slidePath, saveFormat, exportWidth, exportHeight);
                // Fraction done, e.g. 0.5 after the second of four slides; if filtering left no
                // slides the loop never runs, so a zero exportTotal is never divided by.
                controller.SetProgress((exportCounter + 1d) / exportTotal);
                // The short await yields so the busy dialog can redraw progress and register a
                // cancel between slides.
                await Task.Delay(1);
                exportCounter++;
            }

            // Uses the same unfiltered total as the output choice, opening either the single file
            // or the export folder.
            if (IsOpenExploreAfterDone)
                if (total == 1)
                    WindowsExplorerHelper.OpenFilePath(fullPath);
                else
                    WindowsExplorerHelper.OpenFolderPath(_exportFolder);


            SaveSettings();
        }

        private bool ValidateSlide(Slide slide)
        {
            // A slide passes when hidden slides are included or its transition is not marked
            // hidden.
            return IncludeHiddenSlides || slide.SlideShowTransition.Hidden == MsoTriState.msoFalse;
        }

        #endregion

        #endregion
    }
}
