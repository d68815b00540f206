/*
 * A dialog view model that joins the images of selected PowerPoint slides into a single JPEG file,
 * with an optional watermark. Watermark setting types are found by reflection in the constructor
 * and put into a shared JoinImagesSettings object. Property-change notifications feed a throttled
 * Rx subject that rebuilds the watermark preview brush on the dispatcher. Saving first validates
 * the watermark when required and checks the target size. It then asks for a file path, exports
 * the slides to a temporary folder, joins them and opens the result in Explorer.
 */
namespace garriTra.Plugins.JoinImages.ViewModels
{
    using garriTra.Helpers.FileSystemHelper;
    using garriTra.Models.Session;
    using garriTra.Plugins.JoinImages.Helpers;
    using garriTra.Plugins.JoinImages.Model;
    using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
    using garriTra.Plugins.JoinImages.Properties;
    using garriTra.Theme.Core.Controls.DialogWindows;
    using garriTra.Theme.Extensions.Helpers;
    using garriTra.Theme.Extensions.Models;
    using MahApps.Metro.Controls.Dialogs;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.IoC;
    using Office = Microsoft.Office.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Media;
    using DrawingDialogResult = System.Windows.Forms.DialogResult;
    using PowerPointSlide = Microsoft.Office.Interop.PowerPoint.Slide;

    public class JoinImagesViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Quiet period for the settings stream: a burst of changes within 500 ms produces one
        /// brush rebuild, not one per change.
        /// </summary>
        private static readonly TimeSpan _observationThrottle = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Carries settings-change notifications into the throttled pipeline built in the
        /// constructor.
        /// </summary>
        private readonly Subject<PropertyChangedEventArgs> _settingsChangeSubject =
            new Subject<PropertyChangedEventArgs>();

        private readonly IClient _client;

        private Brush _watermarkBrush;

        /// <summary>
        /// Preview images for every slide of the presentation. RefreshItems narrows them to the
        /// selected slides.
        /// </summary>
        private List<PreviewItem> _previewItems;

        private IMvxCommand _changeBackgroundCommand;

        private JoinImagesSettings _currentSettings;

        /// <summary>
        /// Folder that slide images are exported into. It stays null until CreateTempPath runs,
        /// which RemoveTempPath checks for.
        /// </summary>
        private string _tempPath;

        private IMvxCommand _saveAsCommand;

        private List<PowerPointSlide> _selectedSlides;

        public JoinImagesViewModel(IClient client)
        {
            _client = client;

            Header = Resources.RibbonButtonJoinImages_Label;

            // Auto load watermarks
            var watermarks = GetType().Assembly
                .CreatableTypes()
                .Where(type => type.IsSubclassOf(typeof(BaseWatermarkSettings)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<BaseWatermarkSettings>()
                .OrderBy(model => model.Kind)
                .ToList();

            _currentSettings = new JoinImagesSettings
            {
                WatermarkSettings =
                    new System.Collections.ObjectModel.ObservableCollection<BaseWatermarkSettings>(watermarks)
            };

            // Throttle emits on a timer thread, so ObserveOnDispatcher moves the brush rebuild
            // back to the UI thread before WatermarkBrush is set.
            _settingsChangeSubject
                .Throttle(_observationThrottle)
                .ObserveOnDispatcher()
                .Subscribe(
                    _ =>
                    {
                        // With no usable target height (zero or negative) there is nothing to
                        // draw, so the brush is cleared. With no selected watermark setting the
                        // conditional access also yields null.
                        WatermarkBrush = CurrentSettings.TargetHeight <= 0
                            ? null
                            : CurrentSettings.SelectedWatermarkSetting?.GetWatermarkBrush(CurrentSettings);
                    });
        }

        public Brush WatermarkBrush
        {
            get => _watermarkBrush;
            set => SetProperty(ref _watermarkBrush, value);
        }

        public JoinImagesSettings CurrentSettings
        {
            get => _currentSettings;
            set => SetProperty(ref _currentSettings, value);
        }

        public List<PowerPointSlide> SelectedSlides
        {
            get => _selectedSlides;
            set
            {
                // SetProperty returns false when the same list is assigned again, so the Save
                // command is re-evaluated only on a real change.
                if (!SetProperty(ref _selectedSlides, value)) return;

                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The command is created on first access and then reused, so RaiseCanExecuteChanged
        /// reaches the instance the view is bound to.
        /// </summary>
        public IMvxCommand SaveAsCommand =>
            _saveAsCommand ?? (_saveAsCommand = new MvxAsyncCommand(SaveAsAsync, CanSaveAs));

        public IMvxCommand ChangeBackgroundCommand =>
            _changeBackgroundCommand ?? (_changeBackgroundCommand = new MvxCommand(ChangeBackground));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        private async Task SaveAsAsync()
        {
            await this.Try(async controller =>
            {
                // ?? binds tighter than ?:, so a missing watermark setting counts as
                // NeedValidation false and no server validation is made.
                var validationResult = CurrentSettings.SelectedWatermarkSetting?.NeedValidation ?? false
                    ? await _client.ValidateFunction(this.GetId())
                    : null;

                if (validationResult == null || validationResult.Valid)
                {
                    if (!CurrentSettings.ValidTargetSize())
                    {
                        var dialogResult = await this.ShowMessageAsyncEx(
                            Theme.Extensions.Properties.Resources.Error, Resources.JoinImages_ErrorMessage);

                        // An affirmative answer to the size error stops the save. Any other answer
                        // lets the export continue.
                        if (dialogResult == MessageDialogResult.Affirmative) return;
                    }
                }
                else
                {
                    // A failed validation hands the prompt's button action to the client and ends
                    // the save without exporting.
                    await _client.HandleAction(validationResult.Prompt.Button.Action);

                    return;
                }

                var fullName = ActivePresentation.FullName;
                var path = Path.GetDirectoryName(fullName);
                // A presentation with no folder, such as one that was never saved, starts the
                // dialog on the Desktop. For example, C:\Docs\Deck.pptx suggests C:\Docs and
                // Deck.jpg.
                var director = string.IsNullOrEmpty(path)
                    ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                    : path;
                var fileName = Path.GetFileNameWithoutExtension(fullName) + ".jpg";

                var dialog = new SaveFileDialog
                {
                    Filter = Resources.JoinImages_SaveFilter,
                    InitialDirectory = director,
                    FileName = fileName
                };

                if (dialog.ShowDialog() != DrawingDialogResult.OK) return;

                controller.SetTitle(Theme.Extensions.Properties.Resources.Exporting);
                controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);
                controller.SetCancelable(true);

                // Slides are rendered at the UI image width, and the height is scaled from that
                // width by the settings.
                var images = await JoinImagesSettings.ExportImages(controller, SelectedSlides, _tempPath,
                    CurrentSettings.UiSettings.ImageWidth, CurrentSettings.GetScaleHeight(CurrentSettings.UiSettings.ImageWidth));
                var path1 = dialog.FileName;

                // The export dialog is cancelable, so a cancel during export skips joining and
                // opening the file.
                if (controller.IsCanceled) return;

                await CurrentSettings.JoinImages(controller, images, path1);

                WindowsExplorerHelper.OpenFilePath(path1);
            }, "fail to join images");
        }

        private bool CanSaveAs()
        {
            // When SelectedSlides is null the lifted comparison is false, which disables Save.
            return SelectedSlides?.Count > 0;
        }

        private void ChangeBackground()
        {
            CurrentSettings.UiSettings.Background = ColorPickerHelper.ShowDialog(CurrentSettings.UiSettings.Background);
        }

        private void CreateTempPath()
        {
            _tempPath = DirectoryHelper.CreateTempDirectory();
        }

        private void RemoveTempPath()
        {
            // Guards against deleting when no temporary folder was created.
            if (!string.IsNullOrEmpty(_tempPath))
            {
                DirectoryHelper.DeleteDirectory(_tempPath);
            }
        }

        private async Task CreatePreviewImages()
        {
            await this.Try(async controller =>
            {
                controller.SetTitle(Theme.Extensions.Properties.Resources.Exporting);
                controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);
                controller.SetCancelable(true);

                if (ActivePresentation != null)
                {
                    // Exports every slide, not only the selected ones, at a fixed width of 1024
                    // with the matching scaled height. Each exported pair becomes a PreviewItem
                    // keyed by slide.
                    var slides = ActivePresentation.Slides.OfType<PowerPointSlide>().ToList();
                    var items = await JoinImagesSettings.ExportImages(controller, slides, _tempPath, 1024, CurrentSettings.GetScaleHeight(1024));
                    _previewItems = items.Select(pair => new PreviewItem(pair.Key, pair.Value)).ToList();
                }
            }, "fail to export preview image");
        }

        private void RefreshItems()
        {
            // With no selection, slideIds is null, so Contains yields null and the filter drops
            // every item. If _previewItems itself is null, null is passed on to RefreshItems.
            var slideIds = SelectedSlides?.Select(slide => slide.SlideID);
            var items = _previewItems
                ?.Where(item => slideIds?.Contains(item.SlideId) == true)
                .ToList();

            CurrentSettings.RefreshItems(items);
        }

        private void UpdateTargetSize()
        {
            CurrentSettings.RefreshTargetSize();
        }

        private void OnSettingsChange(object _, PropertyChangedEventArgs args)
        {
            _settingsChangeSubject.OnNext(args);
        }

        private void OnPropertyChange(object _, PropertyChangedEventArgs args)
        {
            // Only a change of the slide selection rebuilds the item set and the target size.
            if (args.PropertyName == nameof(SelectedSlides))
            {
                RefreshItems();
                UpdateTargetSize();
            }
        }

        private void OnCurrentSettingsChange(object _, PropertyChangedEventArgs args)
        {
            // The target size is recomputed at once on each settings change, while the brush
            // rebuild waits for the throttled stream.
            UpdateTargetSize();
            _settingsChangeSubject.OnNext(args);
        }
    }
}
