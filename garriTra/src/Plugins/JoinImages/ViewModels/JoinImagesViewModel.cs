/*
 * Renders slides of the active PowerPoint presentation to images and joins a chosen set of them
 * into one picture, with an optional watermark shown through a brush. The constructor creates a
 * temporary preview folder and one watermark settings object per BaseWatermarkSettings subclass.
 * InitializeViewModel loads the saved UI settings, hooks change handlers, exports previews of all
 * slides and filters them by the current selection. Setting changes feed a subject that is
 * throttled and moved to the dispatcher before the watermark brush is rebuilt. FinalizeViewModel
 * unhooks the handlers, saves the settings and deletes the preview folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Media;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Client.Session;
using garriTra.Plugins.JoinImages.Helpers;
using garriTra.Plugins.JoinImages.Model;
using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
using garriTra.Plugins.JoinImages.Properties;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;

namespace garriTra.Plugins.JoinImages.ViewModels
{
    public class JoinImagesViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Quiet period for the settings subject: a burst of changes less than 500 ms apart
        /// produces one brush rebuild, driven by the last event of the burst.
        /// </summary>
        private static readonly TimeSpan _throttleTime = TimeSpan.FromMilliseconds(500);
        private readonly string _previewFolder;
        /// <summary>
        /// Collects property-change events from the UI settings and the watermark blocks so that
        /// the brush is rebuilt in one throttled place.
        /// </summary>
        private readonly Subject<PropertyChangedEventArgs> _settingsPropertyChangingSubject;
        /// <summary>
        /// Previews of every slide, filled by LoadPreviews; null until that finishes, or when there
        /// is no active presentation.
        /// </summary>
        private List<PreviewItem> _previewItems;
        private IMvxCommand _choseBackgroundCommand;
        private JoinImagesSettings _settings;
        private IMvxCommand _saveAsCommand;
        private List<Slide> _selectedSlides;
        private Brush _watermarkBrush;
        private readonly IClient _client;

        public JoinImagesViewModel(IClient client)
        {
            _client = client;
            _previewFolder = DirectoryHelper.CreateTempDirectory();
            // Every subclass of BaseWatermarkSettings in this assembly is built through the
            // MvvmCross IoC container. OfType drops any null results, and ordering by Kind gives a
            // fixed list order however reflection returns the types.
            var blocks = GetType().Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(BaseWatermarkSettings)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<BaseWatermarkSettings>()
                .OrderBy(model => model.Kind)
                .ToList();
            var settings = new JoinImagesSettings
            {
                WatermarkSettings = new ObservableCollection<BaseWatermarkSettings>(blocks)
            };
            _settings = settings;
            this._settingsPropertyChangingSubject = new Subject<PropertyChangedEventArgs>();
            // Throttle emits only after 500 ms with no new event, on a timer thread.
            // ObserveOnDispatcher moves the handler back to the UI thread, where the bound
            // WatermarkBrush is set.
            this._settingsPropertyChangingSubject.Throttle(_throttleTime).ObserveOnDispatcher().Subscribe(Model_PropertyChanged);
        }

        public Brush WatermarkBrush
        {
            get => _watermarkBrush;
            set => SetProperty(ref _watermarkBrush, value);
        }

        public JoinImagesSettings CurrentSettings
        {
            get => _settings;
            set => SetProperty(ref _settings, value);
        }

        public List<Slide> SelectedSlides
        {
            get => _selectedSlides;
            set
            {
                // SetProperty returns false when the value is unchanged, so the command's state is
                // re-evaluated only on a real change.
                if (!SetProperty(ref _selectedSlides, value)) return;
                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Created on first use. It can run only while at least one slide is selected.
        /// </summary>
        public IMvxCommand SaveAsCommand =>
        _saveAsCommand ??= new MvxAsyncCommand(SaveAsCommandExecute, CanSaveAsCommandExecute);

        public IMvxCommand ChangeBackgroundCommand =>
        _choseBackgroundCommand ??= new MvxCommand(ChangeBackgroundCommandExecute);


        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Reads the UI settings stored under "JoinImagesSetting", or uses a new UiSettings if
            // none are stored. FinalizeViewModel writes back to the same key.
            CurrentSettings.UiSettings = Settings.Default.GetJsonSetting("JoinImagesSetting", true, new UiSettings());
            CurrentSettings.UiSettings.PropertyChanged += Model_PropertyChanged;
            foreach (var item in _settings.WatermarkSettings)
            {
                item.LoadSetting();
                item.PropertyChanged += ChildModel_PropertyChanged;
            }

            CurrentSettings.InitializeSetting();
            CurrentSettings.RefreshRatio(ActivePresentation);
            // Removing the handler before adding it keeps a single subscription if
            // InitializeViewModel runs more than once.
            PropertyChanged -= ViewModel_PropertyChanged;
            PropertyChanged += ViewModel_PropertyChanged;
            // The order matters: previews are exported first, UpdatePreview then filters them by
            // selection, and DrawPictures refreshes the target size from the result.
            await RefreshPreviews();
            UpdatePreview();
            DrawPictures();
        }

        public override async Task FinalizeViewModel()
        {
            // Removes the temporary folder that the constructor created for exported slide images.
            DirectoryHelper.DeleteDirectory(_previewFolder);
            foreach (var item in CurrentSettings.WatermarkSettings)
            {
                // Each watermark block is unhooked and then saves its own settings.
                item.PropertyChanged -= ChildModel_PropertyChanged;
                item.SaveSetting();
            }

            PropertyChanged -= ViewModel_PropertyChanged;
            CurrentSettings.UiSettings.PropertyChanged -= Model_PropertyChanged;
            Settings.Default.SetJsonSetting("JoinImagesSetting", CurrentSettings.UiSettings, true);
            CurrentSettings.FinalizeSetting();
            await base.FinalizeViewModel();
        }

        private async Task SaveAsCommandExecute()
        {
            // Try supplies the busy-indicator controller that ExportJoinedImage uses for its
            // title, its message and cancellation.
            await this.Try(ExportJoinedImage, "fail to join images");
        }

        private bool CanSaveAsCommandExecute()
        {
            // A null selection gives null > 0, which is false, so the command is disabled.
            return SelectedSlides?.Count > 0;
        }

        private void ChangeBackgroundCommandExecute()
        {
            // Each press lets the user pick the background colour.
            CurrentSettings.UiSettings.Background = ColorPickerHelper.ShowDialog(CurrentSettings.UiSettings.Background);
        }

        private async Task RefreshPreviews()
        {
            await this.Try(LoadPreviews, "fail to export preview image");
        }

        private async Task ExportJoinedImage(BusyIndicatorDialogController controller)
        {
            // A paid watermark asks the web service first; when it refuses, its prompt has been
            // shown and nothing is saved.
            if (CurrentSettings.SelectedWatermarkSetting?.NeedValidation == true && !await _client.ValidateFunction(this.GetId())) return;

            // A picture too large for a JPEG file is not saved; the user is told so.
            if (!CurrentSettings.ValidTargetSize())
            {
                var dialog = await this.ShowMessageAsyncEx(Themes.Extensions.Properties.Resources.Error, Resources.JoinImages_ErrorMessage, MessageDialogStyle.Affirmative, null);
                // Only an Affirmative answer stops here; any other dialog result lets the export
                // go on.
                if (dialog == MessageDialogResult.Affirmative) return;
            }

            var fullName = ActivePresentation.FullName;
            var baseFolder = Path.GetDirectoryName(fullName);
            // When FullName has no directory part, the save dialog opens on the Desktop.
            var folder = string.IsNullOrEmpty(baseFolder)
                ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                : baseFolder;
            var name = Path.GetFileNameWithoutExtension(fullName);
            var save = new System.Windows.Forms.SaveFileDialog
            {
                FileName = name,
                InitialDirectory = folder,
                Filter = Resources.JoinImages_SaveFilter
            };
            if (save.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            controller.SetTitle("Generate");
            controller.SetMessage("Process...");
            controller.SetCancelable(true);
            // Only the selected slides are exported, at the chosen width, with the height scaled
            // from that width.
            var result = await JoinImagesSettings.ExportImages(controller, SelectedSlides, _previewFolder,
                CurrentSettings.UiSettings.ImageWidth, CurrentSettings.GetScaleHeight(CurrentSettings.UiSettings.ImageWidth), false);
            var fileName = save.FileName;
            // A cancel during the export stops before joining, so no output file is written and
            // Explorer is not opened.
            if (controller.IsCanceled) return;
            await CurrentSettings.JoinImages(controller, result, fileName);
            WindowsExplorerHelper.OpenFilePath(fileName);
        }

        private async Task LoadPreviews(BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Generate");
            controller.SetMessage("Process...");
            controller.SetCancelable(true);
            var presentation = ActivePresentation;
            if (presentation == null) return;
            var slides = presentation.Slides.OfType<Slide>().ToList();
            // Every slide is exported at a fixed width of 1024 pixels. A later change of selection
            // only refilters these previews and does not export them again.
            var currentItems = await JoinImagesSettings.ExportImages(controller, slides,
                this._previewFolder, 1024, CurrentSettings.GetScaleHeight(1024), true);
            // Each key/value pair of the export result becomes one PreviewItem.
            _previewItems = currentItems.Select(pair => new PreviewItem(pair.Key, pair.Value)).ToList();
        }

        private void UpdatePreview()
        {
            var currentSlides = SelectedSlides?.Select(item => item.SlideID).ToList();
            // Keeps only previews whose SlideId matches the SlideID of a selected slide. With no
            // selection the list is empty; it is null only while previews are not loaded yet.
            var currentItems = _previewItems?.Where(item => currentSlides != null && currentSlides.Contains(item.SlideId))
                .ToList();
            CurrentSettings.RefreshItems(currentItems);
        }

        private void DrawPictures()
        {
            CurrentSettings.RefreshTargetSize();
        }

        /// <summary>
        /// Handles UiSettings changes by forwarding the event to the subject; the throttled
        /// overload below does the work.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this._settingsPropertyChangingSubject.OnNext(e);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new choice of slides refilters the previews and resizes the picture.
            if (e.PropertyName == nameof(SelectedSlides))
            {
                UpdatePreview();
                DrawPictures();
            }
        }

        private void ChildModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The target size is refreshed at once on each watermark change, while the brush
            // rebuild waits for the throttle.
            DrawPictures();
            this._settingsPropertyChangingSubject.OnNext(e);
        }

        private void Model_PropertyChanged(PropertyChangedEventArgs obj)
        {
            Brush brush = null;
            // With no watermark blocks, or no selected block, the brush stays null, which clears
            // the watermark.
            if (CurrentSettings.WatermarkSettings?.Count > 0)
            {
                var settings = CurrentSettings.SelectedWatermarkSetting;
                brush = settings?.GetWatermarkBrush(CurrentSettings);
            }

            WatermarkBrush = brush;
        }
    }
}
