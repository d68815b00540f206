/*
 * Turns a chosen set of slides into a new presentation where each slide is only a picture of the
 * original. InitializeViewModel creates a temporary folder and records the slide size. Setting
 * Slides re-evaluates whether ExportCommand is enabled. Exporting asks for a target file and
 * stores that path and the per-slide export list in fields. Inside a progress dialog it then
 * renders PNGs through ExportHelper, builds and saves the picture presentation, and finally
 * deletes the temporary folder. ExportImages and ExportPresentation read fields that only
 * ExecuteExportCommand fills, so they must run after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using garriTra.Plugins.Security.Helpers.ImageHelper;
using garriTra.Plugins.Security.Model;
using Microsoft.Office.Interop.PowerPoint;
using GalaSoft.MvvmLight.Command;
using Microsoft.Office.Core;
using garriTra.Controls.Models;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Plugins.Security.Helpers.PathHelper;
using System.Windows.Forms;
using garriTra.Helpers.FileSystemHelper;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Security.ViewModels.Lock.ExportImagePresentation
{
    public class ExportImagePresentationViewModel : MetroFuncWindowModel
    {
        public ExportImagePresentationViewModel()
            : this(null)
        {
        }

        public ExportImagePresentationViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            Header = Properties.Resources.RibbonButtonExportImagePresentation_Label;
            ContentType = typeof(Views.ExportImagePresentationView);
        }

        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);
            _tempImagesPath = DirectoryHelper.CreateTempDirectory();
            // Casting to int truncates the size in points, for example 540.0 by 960.0 becomes 540
            // by 960, which the export later doubles to 1080 by 1920 pixels.
            _slideHeight = (int)ActivePresentation.PageSetup.SlideHeight;
            _slideWidth = (int)ActivePresentation.PageSetup.SlideWidth;
        }

        #region Properties

        public string DialogTitle => Controls.Properties.Resources.SaveAsTo;
        public string DialogFilter => Properties.Resources.ExportImagePresentation_FileFilter;
        public RelayCommand ExportCommand
        {
            get { return _exportCommand ?? (_exportCommand = new RelayCommand(ExecuteExportCommand, CanExecuteExportCommand)); }
        }
        public IEnumerable<Slide> Slides
        {
            get => _slides;
            set
            {
                // Set returns true only when the value actually changed, so the command's enabled
                // state is refreshed only then.
                if(Set(() => this.Slides, ref _slides, value))
                    ExportCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Methods
        private bool CanExecuteExportCommand()
        {
            // A null or empty selection keeps Export disabled.
            return Slides != null && Slides.Any();
        }
        private async void ExecuteExportCommand()
        {
            var pres = Application.ActivePresentation;
            var dir = pres.Path;
            var presName = Path.GetFileNameWithoutExtension(pres.Name);
            var name = string.Format(Properties.Resources.ExportImagePresentation_DefaultFileName, presName);

            var sfd = new SaveFileDialog() { Filter = DialogFilter, FilterIndex = 1, Title = DialogTitle, InitialDirectory = dir, FileName = name };
            // Cancelling the save dialog leaves the temporary folder in place so a later export
            // can reuse it.
            if (sfd.ShowDialog() != DialogResult.OK)
                return;

            _saveFileName = sfd.FileName;
            // The selection is copied to a list, and images are requested at twice the slide size
            // in points.
            _slidesExportSetting = GetSlidesExportSetting(Slides.ToList(), _slideWidth * 2, _slideHeight * 2, _tempImagesPath);

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this
                , Controls.Properties.Resources.Exporting
                , Controls.Properties.Resources.PleaseBePatient
                , async controller =>
                {
                    // exportImages to tempImagePath
                    await ExportImages(controller);

                    // new Presentation;
                    controller.SetMessage(Properties.Resources.ExportImagePresentation_NewImagePresentation);
                    // ExportPresentation sets a progress value again for each slide it adds.
                    controller.SetIndeterminate();
                    await ExportPresentation(controller);

                    WindowsExplorerHelper.OpenFilePath(_saveFileName);
                }
                , "export image presentation failed.");

            // This runs after the progress dialog has been awaited, so the images are deleted only
            // after the new presentation has been built from them.
            DirectoryHelper.DeleteDirectory(_tempImagesPath);
        }

        private async Task ExportImages(ProgressDialogController controller)
        {
            // Each reported total is forwarded to the dialog, and the cancel callback lets the
            // image export poll the dialog's cancel state.
            await ExportHelper.ExportImages(_slidesExportSetting, total => { controller.SetProgress(total); }, () => { return controller.IsCanceled; });
        }
        private async Task ExportPresentation(ProgressDialogController controller)
        {
            var ps = ActivePresentation.PageSetup;
            var ppt = ps.SlideSize;
            var height = ps.SlideHeight;
            var width = ps.SlideWidth;
            // msoFalse creates the presentation without a visible window.
            var newPresentation = Application.Presentations.Add(MsoTriState.msoFalse);
            newPresentation.PageSetup.SlideSize = ppt;
            // A standard SlideSize value already sets the dimensions, but a custom size needs the
            // height and width copied explicitly.
            if(ppt == PpSlideSizeType.ppSlideSizeCustom)
            {
                newPresentation.PageSetup.SlideHeight = height;
                newPresentation.PageSetup.SlideWidth = width;
            }

            // add the images
            var count = _slidesExportSetting.Count;
            for (var i = 0; i < count; i++)
            {
                // Cancelling stops adding slides and returns before anything is saved.
                if (controller.IsCanceled)
                    return;

                var img = _slidesExportSetting[i].FilePath;

                // Slide indexes are 1-based, so loop index i becomes position i + 1.
                var slide = newPresentation.Slides.Add(i + 1, PpSlideLayout.ppLayoutBlank);
                // The master background and master shapes are turned off so only the picture
                // shows.
                slide.FollowMasterBackground = MsoTriState.msoFalse;
                slide.DisplayMasterShapes = MsoTriState.msoFalse;
                var fill = slide.Background.Fill;
                fill.Visible = MsoTriState.msoTrue;
                fill.UserPicture(img);

                // Each slide's COM references are released on every pass instead of accumulating.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                // This short await yields so the progress dialog can repaint between slides.
                await Task.Delay(1);

                // With 4 slides, progress goes 0.25, 0.5, 0.75 and 1.0.
                controller.SetProgress((1.0 + i) / count);
            }

            // do save as
            var outputFileName = _saveFileName;
            if (File.Exists(outputFileName))
            {
                try
                {
                    // Opening an existing file tests whether it can be overwritten, and an
                    // exception sends the save to a new name instead.
                    using (var stream = new FileStream(outputFileName, System.IO.FileMode.Open)) { }
                }
                catch (Exception)
                {
                    var folder = Path.GetDirectoryName(outputFileName);
                    var name = Path.GetFileNameWithoutExtension(outputFileName);
                    var rndName = PathGenerator.GetRandomFileNameWithoutExtension();
                    var extention = Path.GetExtension(outputFileName);
                    // For example, "Deck.pptx" becomes "Deck-<random>.pptx" in the same folder,
                    // and the original name is kept if no folder is found.
                    var newFileName = $"{name}-{rndName}{extention}";
                    if (folder != null)
                        outputFileName = Path.Combine(folder, newFileName);
                }
            }
            // Saves in the Open XML .pptx format.
            newPresentation.SaveAs(outputFileName, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoTriStateMixed);

            // close
            newPresentation.Close();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(newPresentation);
        }
        private List<ExportSlide> GetSlidesExportSetting(List<Slide> slides, int width, int height, string destFolder)
        {
            return slides.Select(slide =>
            {
                // Naming each file by SlideID gives every slide of one presentation its own image
                // path.
                var file = Path.Combine(destFolder, $"{slide.SlideID}.png");
                return new ExportSlide(slide, file, width, height);
            }).ToList();
        }

        #endregion

        #region Fields
        private List<ExportSlide> _slidesExportSetting;
        private string _saveFileName;
        private string _tempImagesPath;
        private int _slideHeight;
        private int _slideWidth;

        private RelayCommand _exportCommand;
        private IEnumerable<Slide> _slides;
        #endregion
    }
}
