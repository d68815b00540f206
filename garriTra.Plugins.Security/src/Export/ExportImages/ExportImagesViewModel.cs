/*
 * Exports the slides in Slides as image files at a user-chosen width, with each image's height
 * taken from the presentation's slide aspect ratio. InitializeViewModel must run first, because it
 * stores the height-to-width ratio that ExecuteExportCommand uses. Setting Slides refreshes
 * whether ExportCommand can run. Running it asks for a target file, builds one ExportSlide per
 * slide through GetSlidesExportSetting, and exports them behind a cancelable progress dialog. It
 * then opens the result in Explorer and persists the chosen width.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.NotifyPropertyChangedHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.Security.Helpers.ImageHelper;
using garriTra.Plugins.Security.Model;
using garriTra.Plugins.Security.Properties;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using ControlsResources = garriTra.Controls.Properties.Resources;

namespace garriTra.Plugins.Security.ViewModels.Export.ExportImages
{
    public partial class ExportImagesViewModel : MetroFuncWindowModel
    {
        #region Variables
        private int _imageWidth;
        /// <summary>
        /// Slide height divided by slide width. It stays 0 until InitializeViewModel runs, which
        /// would make every exported height 0.
        /// </summary>
        private double _heightDivideWidth; 
        private IEnumerable<Slide> _slides;
        private string _exportFolder;
        private RelayCommand _exportCommand;
        #endregion

        #region Properties

        /// <summary>
        /// Passes a null dialog coordinator to the other constructor.
        /// </summary>
        public ExportImagesViewModel() : this((IDialogCoordinator)null)
        {
        }

        public int ImageWidth
        {
            get { return _imageWidth; }
            set { Set(() => ImageWidth, ref _imageWidth, value); }
        }

        /// <summary>
        /// The minimum, maximum, interval and string format below bound the width input to whole
        /// pixels from 100 to 5000.
        /// </summary>
        public double ImageWidthMinimum
        {
            get { return 100; }
        }

        public double ImageWidthMaximum
        {
            get { return 5000; }
        }

        public double ImageWidthInterval
        {
            get { return 1; }
        }

        public string ImageWidthStringFormat
        {
            get { return "0"; }
        }

        public string DialogTitle
        {
            get { return ControlsResources.SaveAsTo; }
        }

        public string DialogFilter
        {
            get { return Resources.ExportImages_Filter; }
        }
        
        public IEnumerable<Slide> Slides
        {
            get { return _slides; }
            set
            {
                // Set returns true only when the value actually changed, so the command's enabled
                // state is refreshed only then.
                if (Set(() => Slides, ref _slides, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        #region Commands
        public RelayCommand ExportCommand
        {
            // Created on first access and reused afterwards, so every binding shares one command
            // instance.
            get { return _exportCommand ?? (_exportCommand = new RelayCommand(ExecuteExportCommand,CanExecuteExportCommand)); }
        }

        //save as CommandMethod
        private async void ExecuteExportCommand()
        {
            var fileName = System.IO.Path.GetFileNameWithoutExtension(ActivePresentation.Name);
            var saveDialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = Resources.ExportImages_Filter,
                FilterIndex = 2,
                Title = DialogTitle,
                FileName = fileName,
                InitialDirectory = ActivePresentation.Path
            };

            // If the dialog is cancelled, the method exits before any folder is created or any
            // export starts.
            if (saveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            //get save setting
            var saveFileName = saveDialog.FileName;
            // The chosen path is split into folder, base name and extension. For example,
            // C:\out\deck.png gives C:\out, deck and .png.
            var folder = System.IO.Path.GetDirectoryName(saveFileName);
            var name = System.IO.Path.GetFileNameWithoutExtension(saveFileName);
            var extension = System.IO.Path.GetExtension(saveFileName);

            //export images
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, ControlsResources.Exporting, ControlsResources.PleaseBePatient, async controller =>
            {
                controller.SetCancelable(true);

                int count = Slides.Count();
                string destFolder;
                string fileExtension;
                //export only one slide
                if (count==1)
                {
                    _exportFolder = string.Empty;
                    destFolder = folder;
                    fileExtension = name;
                }
                else
                {
                    // With several slides, a subfolder named after the chosen base name is
                    // created. The files are named by slide index, for example C:\out\deck\1.png
                    // and C:\out\deck\3.png.
                    _exportFolder = System.IO.Path.Combine(folder, name);
                    DirectoryHelper.CreateDirectory(_exportFolder);
                    destFolder = _exportFolder;
                    fileExtension = string.Empty;
                }

                // The height is truncated to an int. A 720x540 slide gives a ratio of 0.75, so a
                // width of 1001 yields 750.75, which becomes 750.
                var exportSlides = GetSlidesExportSetting(Slides.ToList(), ImageWidth, (int)(ImageWidth * _heightDivideWidth), destFolder, extension, fileExtension);
                // The progress dialog's SetProgress is handed over, and the cancel state is polled
                // through a delegate so the export can check it while running.
                await ExportHelper.ExportImages(exportSlides.ToList(), controller.SetProgress, () => controller.IsCanceled);

                //open file path
                if (count==1)
                {
                    WindowsExplorerHelper.OpenFilePath(saveFileName);
                }
                else
                {
                    WindowsExplorerHelper.OpenFolderPath(_exportFolder);
                }

                //save settings
                SaveSettings();
            }, "export images error");
        }

        private bool CanExecuteExportCommand()
        {
            return Slides != null && Slides.Any();
        }
        #endregion

        #region initialize & finalize
        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);

            //get slide geometric
            var height = ActivePresentation.PageSetup.SlideHeight;
            var width = ActivePresentation.PageSetup.SlideWidth;
            // Dividing the slide height by the slide width keeps the aspect ratio that each export
            // height is derived from.
            _heightDivideWidth = height/width;
        }

        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();
        }
        #endregion

        #region Util
        private List<ExportSlide> GetSlidesExportSetting(List<Slide> slides, int width, int height, string destFolder, string extension, string name)
        {
            return slides.Select(slide =>
            {
                // An empty name means several slides, so each file is named after the slide's
                // SlideIndex. Otherwise every file gets the same given name.
                string fileName = string.IsNullOrEmpty(name) ? string.Format("{0}{1}", slide.SlideIndex, extension) : string.Format("{0}{1}", name, extension);
                string destPath = System.IO.Path.Combine(destFolder, fileName);
                return new ExportSlide(slide, destPath, extension, width, height);
            }).ToList();
        }
        #endregion

        #region Load & Save Settings
        private void LoadSettings()
        {
            try
            {
                var settings = SettingsHelper.LoadSettings<ExportImagesUserSettings>(Settings.Default, "ExportImagesSettings", false);
                // When no settings are stored, ImageWidth keeps its current value.
                if (settings == null) return;
                this.ImageWidth = settings.ImageWidth;
            }
            catch (Exception)
            {
                // Any load failure clears the stored settings, so the next load starts without
                // them.
                Settings.Default.ExportImagesSettings = null;
            }
        }

        private void SaveSettings()
        {
            var settings = new ExportImagesUserSettings
            {
                ImageWidth = this.ImageWidth
            };
            ExportImagesUserSettings = settings;
            // Only ImageWidth is persisted, under the key ExportImagesSettings.
            SettingsHelper.SaveSettings(Settings.Default, "ExportImagesSettings", settings, false);
        }
        #endregion
    }
}
