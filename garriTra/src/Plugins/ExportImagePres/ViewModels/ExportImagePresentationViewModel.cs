/*
 * Turns the slides selected in the active PowerPoint window into a new presentation in which each
 * slide is a flat picture of itself. The constructor captures the selection, and
 * InitializeViewModel reads the slide size and saved settings. The export command asks for a
 * target file. Under a cancelable busy dialog, it renders each selected slide to a PNG in a temp
 * folder, saves a copy of the presentation to that file, and strips the copy down to the selected
 * slides. Each remaining slide gets its picture as the background. The chosen path passes between
 * steps through _tmpSaveFile, which is afterwards overwritten with its folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.ExportImagePres.Models;
using garriTra.Properties;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.ExportImagePres.ViewModels
{
    public class ExportImagePresentationViewModel : MetroFuncDialogModel
    {
        private IMvxCommand _exportCommand;
        private bool _isOpenExploreAfterDone;
        private string _tmpSaveFile;
        private int _picWidth;
        private List<Slide> _slides;
        private int _picHeight;
        private string _tempNewPicPath;

        public ExportImagePresentationViewModel()
        {
            // Any missing link in the chain (no application, window or slide selection) leaves
            // Slides null, which keeps the export command disabled.
            Slides = Application?.TryGetActiveWindow()?.Selection.GetSelectedSlideRange()?.OfType<Slide>().ToList();
        }

        public string DialogTitle => Themes.Extensions.Properties.Resources.SaveAsTo;

        public string DialogFilter => garriTra.Properties.Resources.PresentationFileFilter;
        public List<Slide> Slides
        {
            get => _slides;
            set
            {
                // SetProperty reports true only on an actual change, and only then is the
                // command's enabled state re-evaluated.
                if (SetProperty(ref _slides, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }


        public bool IsOpenExploreAfterDone
        {
            get => _isOpenExploreAfterDone;
            set => SetProperty(ref _isOpenExploreAfterDone, value);
        }

        /// <summary>
        /// Created on first access and reused; ExportCommandValid decides whether ExportCommandExec
        /// can run.
        /// </summary>
        public IMvxCommand ExportCommand =>
            _exportCommand ??= new MvxAsyncCommand(ExportCommandExec, ExportCommandValid);

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            if (ActivePresentation == null) return;

            // Slide size is in points and is truncated to int; the export later multiplies it by
            // 4, so a 960x540 slide renders at 3840x2160 pixels.
            _picHeight = (int)ActivePresentation.PageSetup.SlideHeight;
            _picWidth = (int)ActivePresentation.PageSetup.SlideWidth;
            ReadUserSettings();
        }

        public override Task FinalizeViewModel()
        {
            SaveUserSettings();
            return base.FinalizeViewModel();
        }

        private async Task ExportCommandExec()
        {
            var presentation = Application?.ActivePresentation;
            var presentationName = presentation?.Name;
            var presentationPath = presentation?.Path;
            var baseName = Path.GetFileNameWithoutExtension(presentationName);
            var defaultFileName = string.Format(Properties.Resources.ExportImagePresentation_DefaultFileName, baseName);

            var dialog = new SaveFileDialog
            {
                Title = DialogTitle,
                FilterIndex = 1,
                Filter = DialogFilter,
                InitialDirectory = presentationPath,
                FileName = defaultFileName
            };

            // Cancelling the dialog ends the command without exporting anything.
            if (dialog.ShowDialog() != DialogResult.OK) return;

            // Read by ExportWorld as the target of the saved copy.
            _tmpSaveFile = dialog.FileName;
            await this.Try(SlidesPartExtractDoneExec, Properties.Resources.ExportImagePresentation_ExportingPresentation);
        }

        private bool ExportCommandValid()
        {
            return Slides != null && Slides.Any();
        }

        private List<string> UpdateSlideNotes(BusyIndicatorDialogController busy)
        {
            // A fresh temp folder per export holds the rendered PNGs until the end of
            // SlidesPartExtractDoneExec.
            _tempNewPicPath = DirectoryHelper.CreateTempDirectory(null);

            var pictures = new List<string>();

            var newSlides = Slides?.ToList();

            // Relies on Slides being non-empty, which ExportCommandValid requires before the
            // command can run.
            var newSlidesCount = newSlides.Count;

            for (var i = 0; i < newSlidesCount; i++)
            {
                // A null result tells SlidesPartExtractDoneExec that the user cancelled, so no
                // copy is written.
                if (busy.IsCanceled) return null;

                var slide = newSlides[i];
                // Naming each PNG by SlideID lets ExportWorld match the picture back to the same
                // slide in the saved copy.
                var picPath = Path.Combine(_tempNewPicPath, $"{slide.SlideID}.png");
                pictures.Add(picPath);
                slide.Export(picPath, "png", _picWidth * 4, _picHeight * 4);
                busy.SetMessage(Properties.Resources.ExportImagePresentation_ExportingImages);
                // Progress runs as a fraction; with 3 slides it reports 1/3, 2/3, then 1.
                busy.SetProgress((double)(i + 1) / newSlidesCount);
            }

            return pictures;
        }

        private bool ExportWorld(BusyIndicatorDialogController busy, List<string> pictures)
        {
            var pictureIndex = 0;
            var selectedSlides = Slides;

            if (string.IsNullOrEmpty(_tmpSaveFile)) return true;

            var saveFile = _tmpSaveFile;
            // From here on _tmpSaveFile holds the target folder, which is what gets started after
            // a successful export.
            _tmpSaveFile = Path.GetDirectoryName(saveFile);
            // Writes the copy in OpenXML format without embedding TrueType fonts; the copy keeps
            // the slide IDs that the pictures are named by.
            ActivePresentation?.SaveCopyAs(saveFile, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);

            Presentation presentationTemp = null;
            var failed = false;
            try
            {
                // Opened editable, titled and without a window, so the edits happen out of view.
                presentationTemp = Application?.Presentations.Open(saveFile, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                // Collects every slide whose SlideID does not match a selected slide; these are
                // removed from the copy.
                var slides = presentationTemp.Slides.OfType<Slide>().Where(s => selectedSlides.All(slide => slide.SlideID != s.SlideID)).ToList();

                // Deleting from the end keeps the remaining indexes valid.
                for (var i = slides.Count - 1; i >= 0; i--)
                    slides[i].Delete();

                // Clearing master and layout shapes prevents them from drawing over the background
                // pictures.
                foreach (var design in presentationTemp.Designs.OfType<Design>())
                {
                    var master = design.SlideMaster;
                    master.Shapes.Range().Delete();

                    foreach (var cl in master.CustomLayouts.OfType<CustomLayout>())
                        cl.Shapes.Range().Delete();
                }

                foreach (var slide in presentationTemp.Slides.OfType<Slide>())
                {
                    // Detaching from the master background is required before each slide can take
                    // its own picture fill.
                    slide.FollowMasterBackground = MsoTriState.msoFalse;
                    slide.DisplayMasterShapes = MsoTriState.msoFalse;
                    slide.Shapes.Range().Delete();
                }

                var count = pictures.Count;
                for (var i = 0; i < count; i++)
                {
                    if (busy.IsCanceled) 
                        break;
                    var picPath = pictures[i];
                    // Files whose name is not a numeric SlideID are skipped.
                    if (!int.TryParse(Path.GetFileNameWithoutExtension(picPath), out pictureIndex)) continue;
                    var slide = presentationTemp.Slides.FindBySlideID(pictureIndex);
                    if (slide == null)
                        continue;                    
                    var fillFormat = slide.Background.Fill;
                    fillFormat.Visible = MsoTriState.msoTrue;
                    fillFormat.UserPicture(picPath);
                    // A cancel request breaks this loop without setting failed, so a partly filled
                    // copy is still saved.
                    busy.SetProgress((1d + i) / count);
                }
            }
            catch (Exception)
            {
                // Any COM error is swallowed and marks the export as failed, so the copy is closed
                // unsaved and the caller stops.
                failed = true;
            }
            finally
            {
                if (presentationTemp != null && !failed)
                    presentationTemp.Save();
                // The copy is closed in every case, so it never stays open in the hidden
                // PowerPoint session.
                if (presentationTemp != null)
                    presentationTemp.Close();
            }

            return !failed;
        }

        /// <summary>
        /// Deletes the given shapes and ignores any exception raised by the delete.
        /// </summary>
        private static void AddNotesEmbedPicture(ShapeRange shapes)
        {
            try
            {
                shapes.Delete();
            }
            catch (Exception)
            {
            }
        }

        private void ReadUserSettings()
        {
            // Settings are stored as JSON under the "Plugins" section and the "EXI WinPara" key;
            // defaults are used when nothing is stored.
            var us = Helpers.SettingsHelper.SettingsHelper.GetJsonValue<UserSettings>("Plugins", "EXI WinPara") ?? new UserSettings();
            IsOpenExploreAfterDone = us.IsOpenExploreAfterDone;
        }

        private void SaveUserSettings()
        {
            Helpers.SettingsHelper.SettingsHelper.SetJsonValue("Plugins", "EXI WinPara",
                new UserSettings(IsOpenExploreAfterDone));
        }

        /// <summary>
        /// Runs under the busy dialog: render pictures, build the copy, optionally start the
        /// folder, then remove the temp pictures.
        /// </summary>
        private Task SlidesPartExtractDoneExec(BusyIndicatorDialogController busy)
        {
            busy.SetTitle("");
            busy.SetMessage("");
            busy.SetCancelable(true);

            var pictures = UpdateSlideNotes(busy);
            if (pictures == null) return Task.CompletedTask;

            if (!ExportWorld(busy, pictures)) return Task.CompletedTask;

            if (IsOpenExploreAfterDone)
            {
                // _tmpSaveFile is the target folder at this point, not the saved file.
                Process.Start(_tmpSaveFile);
            }

            if (_tempNewPicPath != null)
                DirectoryHelper.DeleteDirectory(_tempNewPicPath);

            return Task.CompletedTask;
        }
    }
}
