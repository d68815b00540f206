/*
 * Turns slides of the active PowerPoint presentation into one joined image. InitializeViewModel
 * loads user settings, creates two temporary folders, exports every slide as a preview PNG, then
 * builds the preview. Changing SelectedSlides, or one of the listed UserSetting properties,
 * rebuilds the preview grid: an optional header and footer slide are split off, the remaining
 * slides fill a uniform grid, and the target size is worked out through JoinImageSettings. The
 * save command exports the selected slides again at final sizes and merges them into the chosen
 * file. FinalizeViewModel deletes both temporary folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Core.Product;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Plugins.JoinImages.Helpers.ImageHelper;
using garriTra.Plugins.JoinImages.Model;
using garriTra.Plugins.JoinImages.Properties;
using garriTra.Plugins.JoinImages.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Color = System.Drawing.Color;

namespace garriTra.Plugins.JoinImages.ViewModels.JoinImages
{
    public partial class JoinImagesViewModel : MetroFuncWindowModel
    {
        /// <summary>
        /// Chains to the main constructor with no dialog coordinator.
        /// </summary>
        public JoinImagesViewModel() : this(null)
        {
        }

        /// <summary>
        /// Gives bindings usable starting values before InitializeViewModel runs, and subscribes to
        /// the settings object created here so that layout edits rebuild the preview.
        /// </summary>
        public JoinImagesViewModel(IDialogCoordinator dialogCoordinator = null) : base(dialogCoordinator)
        {
            _minimumHorizontalCount = 1;

            Header = Resources.JoinImages;
            ContentType = typeof(JoinImagesView);

            _userSetting = new UserSetting();
            _userSetting.PropertyChanged += UserSettingPropertyChanged;

            _maximumHorizontalCount = 1;

            _exportPreviewSlides = new List<ExportSlide>();

            _uniformGridItems = new ObservableCollection<CreateImage>();
        }

        #region Properties

        public UserSetting UserSetting
        {
            get { return _userSetting; }
            set { Set(() => UserSetting, ref _userSetting, value); }
        }

        /// <summary>
        /// Set returns false when the value is unchanged, so the command requery and the preview
        /// rebuild run only on a real change.
        /// </summary>
        public IEnumerable<Slide> SelectedSlides
        {
            get { return _selectedSlides; }
            set
            {
                if (!Set(() => SelectedSlides, ref _selectedSlides, value)) return;

                SaveAsCommand.RaiseCanExecuteChanged();

                RefreshPreviewImages();
            }
        }

        public ObservableCollection<CreateImage> UniformGridItems
        {
            get { return _uniformGridItems; }
            set { Set(() => UniformGridItems, ref _uniformGridItems, value); }
        }

        public BitmapImage HeaderImage
        {
            get { return _headerImage; }
            set { Set(() => HeaderImage, ref _headerImage, value); }
        }

        public BitmapImage FooterImage
        {
            get { return _footerImage; }
            set { Set(() => FooterImage, ref _footerImage, value); }
        }

        public RelayCommand SaveAsCommand
        {
            // Created on first access; it can execute only while at least one slide is selected.
            get { return _saveAsCommand ?? (_saveAsCommand = new RelayCommand(ExecuteSaveAsCommand, CanExecuteExportCommand)); }
        }


        /// <summary>
        /// RefreshPreviewImages sets this to the number of body slides, after header and footer are
        /// removed and before blank fillers are added.
        /// </summary>
        public int MaximumHorizontalCount
        {
            get { return _maximumHorizontalCount; }
            set { Set(() => MaximumHorizontalCount, ref _maximumHorizontalCount, value); }
        }

        public int MinimumHorizontalCount
        {
            get { return _minimumHorizontalCount; }
            set { Set(() => MinimumHorizontalCount, ref _minimumHorizontalCount, value); }
        }

        /// <summary>
        /// Only TargetSize raises a change notification. The text uses the current TargetHeight, so
        /// setting width and then height, as the refresh does, ends with both new values shown.
        /// </summary>
        public int TargetWidth
        {
            get { return _targetWidth; }
            set
            {
                _targetWidth = value;

                TargetSize = String.Format(Resources.JoinImages_TargetImageSize, value, TargetHeight);
            }
        }

        public int TargetHeight
        {
            get { return _targetHeight; }
            set
            {
                _targetHeight = value;

                TargetSize = String.Format(Resources.JoinImages_TargetImageSize, TargetWidth, value);
            }
        }


        public string TargetSize
        {
            get { return _targetSize; }
            set { Set(() => TargetSize, ref _targetSize, value); }
        }

        #endregion

        #region ICommands

        /// <summary>
        /// Returns false for a null or empty selection.
        /// </summary>
        private bool CanExecuteExportCommand()
        {
            return SelectedSlides != null && SelectedSlides.Any();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order matters. Settings are loaded and temp folders created before any paths are
        /// built, and RefreshPreviewImages does nothing while the preview path is still empty.
        /// Example: a 720 by 540 point slide gives a ratio of 0.75 and a default preview height of
        /// 384.
        /// </summary>
        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);

            UserSetting.LoadSettings();

            CreateTempDirectories();

            //Calc height
            var pageHeight = ActivePresentation.PageSetup.SlideHeight;
            var pageWidth = ActivePresentation.PageSetup.SlideWidth;
            _heightDivideWidth = pageHeight/pageWidth;

            var defaultHeight = (int) (512d*_heightDivideWidth);

            // Previews are exported for all slides, not only the selected ones, so any later
            // selection finds its files by SlideID.
            _allSlides = Application.ActivePresentation.Slides.Cast<Slide>().ToList();

            _exportPreviewSlides = GetSlidesExportSetting(_allSlides, DefaultExportWidth, defaultHeight, _tempPreviewImagesPath);

            // Starts the preview export in a progress dialog. Because the method is async void,
            // InitializeViewModel returns before the export finishes.
            ExportSlides();
        }

        /// <summary>
        /// Only these property names trigger a rebuild. Watermark settings do not refresh the
        /// preview, so any new layout setting must be added to this list.
        /// </summary>
        private void UserSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "OuterMarginValue":
                case "InnerMarginValue":
                case "FillWithBlank":
                case "FullWidth":
                case "HorizontalCount":
                case "IncludeFooter":
                case "IncludeHeader":
                case "Background":
                    RefreshPreviewImages();
                    break;
            }
        }

        /// <summary>
        /// Runs as an async void command handler. An exception thrown before the progress dialog
        /// opens is not caught here.
        /// </summary>
        private async void ExecuteSaveAsCommand()
        {
            // The three-argument FromArgb makes opaque colors, so any alpha in the user's choices
            // is dropped.
            var backgroundColor = Color.FromArgb(UserSetting.Background.Color.R, UserSetting.Background.Color.G,
                UserSetting.Background.Color.B);

            var fontColor = Color.FromArgb(UserSetting.WatermarkFontColor.Color.R, UserSetting.WatermarkFontColor.Color.G, UserSetting.WatermarkFontColor.Color.B);
            var watermarkBackgroundColor = Color.FromArgb(UserSetting.WatermarkBackground.Color.R, UserSetting.WatermarkBackground.Color.G, UserSetting.WatermarkBackground.Color.B);

            // Counts the grid items, which leave out the header and footer and include blank
            // fillers when FillWithBlank is on. Example: 7 items with 3 per row give ceil(2.33) =
            // 3 rows.
            var verticalCount = (int) Math.Ceiling(UniformGridItems.Count/(double) UserSetting.HorizontalCount);


            var joinImageSettings = new JoinImageSettings(null, " ", backgroundColor, (int) UserSetting.OuterMarginValue, (int) UserSetting.InnerMarginValue, UserSetting.HorizontalCount, verticalCount, UserSetting.IncludeHeader, UserSetting.IncludeFooter, UserSetting.FillWithBlank, UserSetting.FullWidth, _heightDivideWidth, UserSetting.IncludeWatermark, fontColor, watermarkBackgroundColor, WatermarkTargetHeight,UserSetting.WatermarkContent);
           
            // Header and footer are exported at the full width and height, and the body slides at
            // the inner cell size, all into the join folder.
            var exportSettings = GetExportSettingForSave(SelectedSlides.ToList(), joinImageSettings.RecountFullWidth,joinImageSettings.RecountHeight, joinImageSettings.InnerWidth, joinImageSettings.InnerHeight, _tempJoinImagesPath);

            var filePathsList = exportSettings.Select(i => i.FilePath);

            //Set the order of image files
            joinImageSettings.SourceImageFilePaths = filePathsList.ToList();

            // An oversized result is rejected with an error before the save dialog opens or
            // anything is exported.
            if (joinImageSettings.AllHeight > 32767 ||
                joinImageSettings.AllHeight > 32767)
            {
                await DialogCoordinator.ShowMessageAsync(this, garriTra.Controls.Properties.Resources.Error,
                    Resources.JoinImages_ErrorMaxSize);
                return;
            }

            // Suggests the presentation's name with a .jpg extension, in the presentation's own
            // folder.
            var fileName = Path.GetFileNameWithoutExtension(ActivePresentation.Name) + ".jpg";

            var saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.JoinImages_SaveFilter,
                InitialDirectory = ActivePresentation.Path,
                FileName = fileName
            };

            // Cancelling the save dialog leaves nothing exported.
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
           
            // Both the export step and the merge step get the dialog's cancel flag as a callback,
            // so the user can stop either one.
            await DialogCoordinator.ShowSimpleProgressAsync(this, Resources.JoinImages_Exporting, garriTra.Controls.Properties.Resources.PleaseBePatient, async controller =>
            {
                controller.SetCancelable(true);

                joinImageSettings.DestinationFilePath = saveFileDialog.FileName;

                var folderPath = saveFileDialog.FileName;

                // Writes the final-size PNGs that joinImageSettings.SourceImageFilePaths already
                // points to. They must exist before the merge runs.
                await ImageHelper.ExportIamges(exportSettings.ToList(), controller.SetProgress, () => controller.IsCanceled);

                controller.SetTitle(Resources.JoinImages_Saving);
                controller.SetIndeterminate();

                await ImageHelper.MergeImages(joinImageSettings, controller.SetProgress, () => controller.IsCanceled);

                //Open Path
                WindowsExplorerHelper.OpenFilePath(folderPath);

                //Save User Settinggs
                UserSetting.SaveSettings();
            }, "merge image error.");
        }


        /// <summary>
        /// Each folder gets a random 10-character name under the product temp folder. The first
        /// holds previews and the second holds full-size exports. Both paths stay in fields for
        /// later use and removal.
        /// </summary>
        private void CreateTempDirectories()
        {
            _tempPreviewImagesPath = Path.Combine(ProductPaths.Instance.TempFolder, RandomStringHelper.RandomString(10));
            _tempJoinImagesPath = Path.Combine(ProductPaths.Instance.TempFolder, RandomStringHelper.RandomString(10));

            if (!Directory.Exists(_tempPreviewImagesPath))
            {
                Directory.CreateDirectory(_tempPreviewImagesPath);
            }

            if (!Directory.Exists(_tempJoinImagesPath))
            {
                Directory.CreateDirectory(_tempJoinImagesPath);
            }
        }

        /// <summary>
        /// Recursive deletion also removes every exported PNG.
        /// </summary>
        private void DeleteTempDirectories()
        {
            if (Directory.Exists(_tempPreviewImagesPath))
            {
                Directory.Delete(_tempPreviewImagesPath, true);
            }

            if (Directory.Exists(_tempJoinImagesPath))
            {
                Directory.Delete(_tempJoinImagesPath, true);
            }
        }

        /// <summary>
        /// Returns early before InitializeViewModel has set the preview path, or while nothing is
        /// selected. The rest is queued on the UI thread because it creates bitmaps and replaces
        /// bound collections.
        /// </summary>
        private void RefreshPreviewImages()
        {
            if (String.IsNullOrEmpty(_tempPreviewImagesPath))
            {
                return;
            }

            if (SelectedSlides == null)
            {
                return;
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Only the file paths are used here, and they point at PNGs written by the initial
                // export. File names depend only on SlideID, so the width and height passed in
                // cause no new export.
                var exportSlides = GetSlidesExportSetting(SelectedSlides.ToList(), UserSetting.FullWidth,
                    (int) (UserSetting.FullWidth*_heightDivideWidth), _tempPreviewImagesPath);

                var createImages = exportSlides.Select(i => new CreateImage(i.FilePath)).ToList();

                // The header is the first selected slide and the footer is the last one left. With
                // both turned on and only one slide selected, that slide becomes the header and
                // there is no footer.
                if (UserSetting.IncludeHeader && exportSlides.Count > 0)
                {
                    HeaderImage = createImages[0].PreviewImage;
                    createImages.RemoveAt(0);
                }
                else
                {
                    HeaderImage = null;
                }

                if (UserSetting.IncludeFooter && createImages.Count > 0)
                {
                    FooterImage = createImages[createImages.Count - 1].PreviewImage;
                    createImages.RemoveAt(createImages.Count - 1);
                }
                else
                {
                    FooterImage = null;
                }

                MaximumHorizontalCount = createImages.Count;
                // Padding happens after MaximumHorizontalCount is set, so blank fillers never
                // count toward it.
                if (UserSetting.FillWithBlank)
                {
                    //Fill with Blank image
                    FillBlank(createImages);
                }

                UniformGridItems = new ObservableCollection<CreateImage>(createImages);

                // Uses the same ceiling division as the save path. Example: 9 items with 4 per row
                // give 3 rows.
                var verticalCount = (int) Math.Ceiling((double) UniformGridItems.Count/UserSetting.HorizontalCount);
                // Colors are passed as Color.Empty because this object is only used to work out
                // the target width and height.
                var joinImageSettings = new JoinImageSettings(null, " ", Color.Empty, (int) UserSetting.OuterMarginValue,
                    (int) UserSetting.InnerMarginValue, UserSetting.HorizontalCount, verticalCount,
                    UserSetting.IncludeHeader, UserSetting.IncludeFooter, UserSetting.FillWithBlank,
                    UserSetting.FullWidth,
                    _heightDivideWidth, UserSetting.IncludeWatermark, Color.Empty, Color.Empty, WatermarkTargetHeight,UserSetting.WatermarkContent);

                TargetWidth = joinImageSettings.RecountAllWidth;
                TargetHeight = joinImageSettings.RecountAllHeight;
            });
        }

        /// <summary>
        /// Pads the list to complete rows. Example: 7 items with 3 per row need ceil(7/3)*3 - 7 = 2
        /// blanks. A count that is already a multiple adds none.
        /// </summary>
        private void FillBlank(List<CreateImage> list)
        {
            var currentCount = list.Count;

            var need =
                (int) Math.Ceiling((double) currentCount/UserSetting.HorizontalCount)*UserSetting.HorizontalCount -
                currentCount;

            for (var i = 0; i < need; i++)
            {
                list.Add(new CreateImage(new BitmapImage()));
            }
        }

        /// <summary>
        /// Exports the preview PNGs for all slides, with a cancel option, then rebuilds the preview
        /// from the files on disk.
        /// </summary>
        private async void ExportSlides()
        {
            await DialogCoordinator.ShowSimpleProgressAsync(this, Resources.JoinImages_Exporting, garriTra.Controls.Properties.Resources.PleaseBePatient, async controller =>
            {
                controller.SetCancelable(true);

                await ImageHelper.ExportIamges(_exportPreviewSlides, controller.SetProgress, () => controller.IsCanceled);

                //Refresh Preview Images
                RefreshPreviewImages();

            }, "export images error.");
        }

        /// <summary>
        /// Produces one entry per slide, in input order, each named by SlideID with a .png
        /// extension in destFolder and all at the same size. A slide exported twice to the same
        /// folder overwrites its own file.
        /// </summary>
        private List<ExportSlide> GetSlidesExportSetting(List<Slide> slides, int width, int height, string destFolder)
        {
            return
                slides.Select(
                    slide =>
                        new ExportSlide(Path.Combine(destFolder, String.Format("{0}.png", slide.SlideID)), slide, width,
                            height)).ToList();
        }

        /// <summary>
        /// Works on a copy so that removing the header and footer does not change the caller's
        /// list.
        /// </summary>
        private List<ExportSlide> GetExportSettingForSave(List<Slide> slides, int fullWidth, int fullHeight, int innerWidth, int innerHeight, string destFolder)
        {
            var exportSlides = new List<Slide>(slides);

            ExportSlide footerSlide = null;

            var list = new List<ExportSlide>();

            // Header and footer are always taken from the selection here. With header and footer
            // on and only one slide selected, no footer is taken. This rule matches the one in
            // the preview.
            if (UserSetting.IncludeHeader)
            {
                var headerPath = Path.Combine(destFolder, String.Format("{0}.png", exportSlides[0].SlideID));

                list.Add(new ExportSlide(headerPath, exportSlides[0], fullWidth, fullHeight));
                exportSlides.RemoveAt(0);
            }

            if (UserSetting.IncludeFooter && exportSlides.Count > 0)
            {
                footerSlide = new ExportSlide(Path.Combine(destFolder,
                    String.Format("{0}.png", exportSlides[exportSlides.Count - 1].SlideID)),
                    exportSlides[exportSlides.Count - 1], fullWidth, fullHeight);

                exportSlides.RemoveAt(exportSlides.Count - 1);
            }

            // Body slides are placed between the header and the footer at the inner cell size.
            list.AddRange(GetSlidesExportSetting(exportSlides, innerWidth, innerHeight, destFolder));

            if (footerSlide != null)
            {
                list.Add(footerSlide);
            }

            return list;
        }

        private void SetMinimumHorizontalCount()
        {
            MinimumHorizontalCount = 1;
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Runs the base cleanup first, then removes both temporary folders and their images.
        /// </summary>
        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();
            DeleteTempDirectories();
        }

        #endregion
    }
}
