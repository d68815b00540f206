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
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Model;
using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
using garriTra.Themes.Core.Controls.DialogWindows;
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
        private static readonly TimeSpan _throttleTime = TimeSpan.FromMilliseconds(500);
        private readonly string _previewFolder;
        private readonly Subject<PropertyChangedEventArgs> _settingsPropertyChangingSubject;
        private List<PreviewItem> _previewItems;
        private IMvxCommand _choseBackgroundCommand;
        private JoinImagesSettings _settings;
        private IMvxCommand _saveAsCommand;
        private List<Slide> _selectedSlides;
        private Brush _watermarkBrush;

        public JoinImagesViewModel()
        {
            _previewFolder = TempFileHelper.CreateTempDirectory();
            // Every BaseWatermarkSettings subclass in this assembly becomes one block, built
            // through the IoC container so its dependencies are injected. A type the container
            // cannot construct falls out at OfType. The blocks are ordered by
            // WatermarkSettingKind.
            var blocks = GetType().Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(BaseWatermarkSettings)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<BaseWatermarkSettings>()
                .OrderBy(model => model.WatermarkSettingKind)
                .ToList();
            var settings = new JoinImagesSettings
            {
                Blocks = new ObservableCollection<BaseWatermarkSettings>(blocks)
            };
            _settings = settings;
            this._settingsPropertyChangingSubject = new Subject<PropertyChangedEventArgs>();
            // Bursts of settings changes collapse into one brush update: only the last event in
            // any 500 ms quiet window reaches the handler, and it runs on the dispatcher because
            // the brush is bound to the UI.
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
                // CanExecute is raised again only when the list reference actually changes.
                if (!SetProperty(ref _selectedSlides, value)) return;
                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand SaveAsCommand =>
        _saveAsCommand ??= new MvxAsyncCommand(SaveAsCommandExecute, CanSaveAsCommandExecute);

        public IMvxCommand ChangeBackgroundCommand =>
        _choseBackgroundCommand ??= new MvxCommand(ChangeBackgroundCommandExecute);


        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            CurrentSettings.UiSettings = SettingsHelper.GetJsonSetting<UiSettings>(SettingsHelper.PluginSettingsPath,
                nameof(JoinImagesViewModel), true, null);
            CurrentSettings.UiSettings.PropertyChanged += Model_PropertyChanged;
            foreach (var item in _settings.Blocks)
            {
                item.InitializeBaseSettings();
                item.PropertyChanged += ChildModel_PropertyChanged;
            }

            CurrentSettings.InitializeSettings();
            CurrentSettings.LoadPresentation(ActivePresentation);
            // The handler is removed before it is added so that running initialization twice never
            // attaches it twice.
            PropertyChanged -= ViewModel_PropertyChanged;
            PropertyChanged += ViewModel_PropertyChanged;
            // Previews must be loaded before UpdatePreview filters them and before anything is
            // drawn.
            await RefreshPreviews();
            UpdatePreview();
            DrawPictures();
        }

        public override async Task FinalizeViewModel()
        {
            // The temp preview folder is deleted first. Handlers come off the blocks before they
            // are finalized, so a change made during finalization does not trigger a redraw.
            FileHelper.DeleteDirectory(_previewFolder);
            foreach (var item in CurrentSettings.Blocks)
            {
                item.PropertyChanged -= ChildModel_PropertyChanged;
                item.FinalizeBaseSettings();
            }

            PropertyChanged -= ViewModel_PropertyChanged;
            CurrentSettings.UiSettings.PropertyChanged -= Model_PropertyChanged;
            // The UI settings are written back under the same key they were read from in
            // InitializeViewModel.
            SettingsHelper.SetJsonSetting(SettingsHelper.PluginSettingsPath, nameof(JoinImagesViewModel),
                CurrentSettings.UiSettings, true);
            CurrentSettings.FinalizeSettings();
            await base.FinalizeViewModel();
        }

        private async Task SaveAsCommandExecute()
        {
            await ShowBusyIndicatorAsync(ExportJoinedImage, "Generate");
        }

        private bool CanSaveAsCommandExecute()
        {
            // Saving needs at least one selected slide. A null list counts as none because null >
            // 0 is false.
            return SelectedSlides?.Count > 0;
        }

        private void ChangeBackgroundCommandExecute()
        {
            // Each press moves to the next background value.
            CurrentSettings.UiSettings.Background = CurrentSettings.UiSettings.Background.Next();
        }

        private async Task RefreshPreviews()
        {
            await ShowBusyIndicatorAsync(LoadPreviews, "Process");
        }

        private async Task ExportJoinedImage(BusyIndicatorDialogController controller)
        {
            if (!CurrentSettings.CanSkipConfirmation)
            {
                var dialog = await ShowMessageAsync("Save", "Panels", MessageDialogStyle.Affirmative, null);
                if (dialog == MessageDialogResult.Affirmative) return;
            }

            var fullName = ActivePresentation.FullName;
            var baseFolder = Path.GetDirectoryName(fullName);
            // An unsaved presentation has no directory, so the dialog starts on the Desktop
            // instead.
            var folder = string.IsNullOrEmpty(baseFolder)
                ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                : baseFolder;
            var name = Path.GetFileNameWithoutExtension(fullName);
            var save = new System.Windows.Forms.SaveFileDialog
            {
                FileName = name,
                InitialDirectory = folder,
                Filter = "Picture File (*.png)|*.png"
            };
            if (save.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            controller.SetTitle("Generate");
            controller.SetMessage("Process...");
            controller.SetProgressBarVisibility(true);
            // The export renders only the selected slides, at the width the user chose, into the
            // same temp folder the previews use.
            var result = await MetroDialog.ShowPreviewSlideProgressAsync(controller, SelectedSlides, _previewFolder,
                CurrentSettings.UiSettings.ImageWidth, CurrentSettings.GetResetRatio(CurrentSettings.UiSettings.ImageWidth), false);
            var fileName = save.FileName;
            // A cancel during rendering stops before the joined picture is drawn or opened.
            if (controller.IsCanceled) return;
            await CurrentSettings.DrawPictures(controller, result, fileName);
            FileHelper.OpenFile(fileName);
        }

        private async Task LoadPreviews(BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Generate");
            controller.SetMessage("Process...");
            controller.SetProgressBarVisibility(true);
            var presentation = ActivePresentation;
            // With no active presentation the preview list stays null.
            if (presentation == null) return;
            var slides = presentation.Slides.OfType<Slide>().ToList();
            // All slides are rendered once at a width of 1024, with the ratio taken for that
            // width, so that preview filtering never has to render again.
            var currentItems = await MetroDialog.ShowPreviewSlideProgressAsync(controller, slides,
                this._previewFolder, 1024, CurrentSettings.GetResetRatio(1024), true);
            _previewItems = currentItems.Select(pair => new PreviewItem(pair.Key, pair.Value)).ToList();
        }

        private void UpdatePreview()
        {
            var currentSlides = SelectedSlides?.Select(item => item.SlideIndex).ToList();
            // Keeps only previews whose Index matches the SlideIndex of a selected slide. With no
            // selection the list is empty; it is null only while previews are not loaded yet.
            var currentItems = _previewItems?.Where(item => currentSlides != null && currentSlides.Contains(item.Index))
                .ToList();
            CurrentSettings.PreviewItems = currentItems;
        }

        private void DrawPictures()
        {
            CurrentSettings.Draw();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this._settingsPropertyChangingSubject.OnNext(e);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This reacts only to a property named like BaseWatermarkSettings.FontForeground being
            // raised on this view model.
            if (e.PropertyName == nameof(BaseWatermarkSettings.FontForeground))
            {
                UpdatePreview();
                DrawPictures();
            }
        }

        /// <summary>
        /// A block change redraws at once, then also feeds the throttled brush update.
        /// </summary>
        private void ChildModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DrawPictures();
            this._settingsPropertyChangingSubject.OnNext(e);
        }

        /// <summary>
        /// With no blocks, or no selected block, the brush is set to null.
        /// </summary>
        private void Model_PropertyChanged(PropertyChangedEventArgs obj)
        {
            Brush brush = null;
            if (CurrentSettings.BlockCount > 0)
            {
                var settings = CurrentSettings.SelectedBlock;
                brush = settings?.GetWatermarkBrush(CurrentSettings);
            }

            WatermarkBrush = brush;
        }
    }
}
