/*
 * Dialog model that crops each selected PowerPoint picture to a target width and height.
 * InitializeViewModel loads the saved UserSettings from JSON and selects the preset with the
 * stored kind before it reads the selection, because LoadSelectedShapes depends on that preset.
 * Presets rewrite the shared crop settings through RefreshSettings, and the _isCurrentUpdating
 * flag keeps those writes from starting another refresh. The crop command converts the size to
 * points, crops the pictures inside a cancelable progress dialog and then saves the settings.
 */
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Plugins.CropPictures.Models;
using garriTra.Plugins.CropPictures.Models.Presets;
using garriTra.Helpers.SettingsHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using System.Collections.ObjectModel;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Theme.Extensions.Helpers;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;

namespace garriTra.Plugins.CropPictures.ViewModels
{
    public class CropPicturesViewModel : MetroFuncDialogModel
    {
        private IMvxCommand _cropPicturesCommand;
        /// <summary>
        /// Type object for Models.Unit, returned unchanged by CropUnitType.
        /// </summary>
        private readonly Type _cropPicturesType = (typeof(Models.Unit));
        private UserSettings _currentSetting;
        /// <summary>
        /// Set to true around every RefreshSettings call, so CurrentSetting_PropertyChanged ignores
        /// the changes a preset makes and does not trigger a recursive refresh.
        /// </summary>
        private bool _isCurrentUpdating;
        private bool _isEditorVisible;
        private bool _isLocked;

        private ObservableCollection<Preset> _presets;
        private Preset _selectedPreset;
        private ShapeRange _selectedShapeRange;

        public CropPicturesViewModel()
        {
            Header = Properties.Resources.RibbonButtonCropPictures_Label;

            Presets = new ObservableCollection<Preset>(new List<Preset>
            {
                new Preset1X1(),
                new Preset4X3(),
                new Preset16X9(),
                new PresetCustom(),
                new PresetLast()
            });

            // Starts unlocked; selecting a preset then copies that preset's lock state into this
            // field.
            _isLocked = false;
        }

        public Type CropUnitType => _cropPicturesType;

        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        public ShapeRange SelectedShapeRange
        {
            get => _selectedShapeRange;
            set => SetProperty(ref _selectedShapeRange, value);
        }

        public ObservableCollection<Preset> Presets
        {
            get => _presets;
            set => SetProperty(ref _presets, value);
        }

        public Preset SelectedPreset
        {
            get => _selectedPreset;
            set
            {
                SetProperty(ref _selectedPreset, value);
                RaisePropertyChanged(nameof(IsSettingsEnabled));

                // Writes the backing field directly, so the IsLocked setter and its switch to the
                // custom preset do not run; the change is then raised by hand.
                _isLocked = value.IsLocked;
                RaisePropertyChanged(nameof(IsLocked));

                _isCurrentUpdating = true;
                // During LoadSettings this runs before any selection is captured, so the shape
                // range passed here is still null.
                value.RefreshSettings(_selectedShapeRange, _currentSetting, _isLocked);
                _isCurrentUpdating = false;
            }
        }

        public UserSettings CurrentSetting
        {
            get => _currentSetting;
            set => SetProperty(ref _currentSetting, value);
        }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                SetProperty(ref _isLocked, value);

                // Locking while the custom preset is active lets it recompute the settings with
                // the lock applied.
                if (value && _selectedPreset.Kind == PresetKind.Custom)
                {
                    _isCurrentUpdating = true;
                    _selectedPreset.RefreshSettings(_selectedShapeRange, _currentSetting, true);
                    _isCurrentUpdating = false;
                }

                if (!value)
                {
                    // Unlocking moves to the custom preset through the backing field, which skips
                    // the SelectedPreset setter and its refresh.
                    _selectedPreset = _presets.First(preset => preset.Kind == PresetKind.Custom);
                    RaisePropertyChanged(nameof(SelectedPreset));
                }
            }
        }

        /// <summary>
        /// Settings stay read-only while the Last preset is selected.
        /// </summary>
        public bool IsSettingsEnabled => _selectedPreset.Kind != PresetKind.Last;

        public IMvxCommand CropPicturesCommand =>
            _cropPicturesCommand ?? (_cropPicturesCommand = new MvxCommand(DoCropAsync));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            LoadSettings();
            LoadSelectedShapes(Application.ActiveWindow.Selection);
        }

        private void LoadSettings()
        {
            // The field is set directly, so CurrentSetting change notification is raised by hand
            // further down.
            _currentSetting = SettingsHelper.LoadJsonSetting<UserSettings>(Properties.Settings.Default, "CropPicturesSettings");

            // Select the Preset type by the setting kind.
            SelectedPreset = _presets.First(preset => preset.Kind == _currentSetting.Kind);

            // The handler is attached only after the preset is chosen, so that first refresh
            // cannot reach it.
            _currentSetting.CropSettings.PropertyChanged += CurrentSetting_PropertyChanged;
            RaisePropertyChanged(nameof(CurrentSetting));
        }

        private void SaveSettings()
        {
            // Stores the active preset kind so that the next LoadSettings selects the same preset
            // again.
            _currentSetting.Kind = _selectedPreset.Kind;
            SettingsHelper.SaveJsonSetting(Properties.Settings.Default, "CropPicturesSettings", _currentSetting);
        }

        private async void DoCropAsync()
        {
            double widthPoints = 0;
            double heightPoints = 0;
            switch (_currentSetting.CropSettings.Unit)
            {
                case Unit.Millimeter:
                    // Millimetres are converted and cast to float. Point values are used as they
                    // are.
                    widthPoints =
                        (float)UnitConverter.MillimeterToPoint(_currentSetting.CropSettings.CropWidth);
                    heightPoints =
                        (float)UnitConverter.MillimeterToPoint(_currentSetting.CropSettings.CropHeight);
                    break;
                case Unit.Point:
                    widthPoints = _currentSetting.CropSettings.CropWidth;
                    heightPoints = _currentSetting.CropSettings.CropHeight;
                    break;
                case Unit.SlidePercent:
                    // ShapeRange indexing is 1-based, so index Count gives the last selected
                    // shape.
                    if (SelectedShapeRange[SelectedShapeRange.Count] != null)
                    {
                        var slideSize = SlideSizeHelper.GetSlideSize(SelectedShapeRange);
                        // The width and height are percentages of the slide size, e.g. 50 with a
                        // 960 pt wide slide gives 480 pt.
                        widthPoints = (_currentSetting.CropSettings.CropWidth / 100) * slideSize.Width;
                        heightPoints = (_currentSetting.CropSettings.CropHeight / 100) * slideSize.Height;
                    }

                    break;
            }

            // If either dimension is zero, for example when the unit has no case above, nothing is
            // cropped and nothing is saved.
            if (!heightPoints.Equals(0) && !widthPoints.Equals(0))
            {
                await this.Try(controller =>
                {
                    controller.SetTitle(Theme.Extensions.Properties.Resources.Applying);
                    controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);

                    // The new undo entry is opened before any shape is changed.
                    UndoHelper.NewUndoEntry(Application);
                    controller.SetCancelable(true);

                    // The range is copied into a list so the count and order stay fixed during the
                    // loop.
                    var items = SelectedShapeRange.OfType<Shape>().ToList();
                    var itemsCount = items.Count;

                    for (var index = 0; index < itemsCount; index++)
                    {
                        // Cancellation is checked before each shape; pictures already cropped keep
                        // their crop, and the settings are still saved.
                        if (controller.IsCanceled)
                            break;
                        var item = items[index];
                        CropShapePicture(item, (float)heightPoints, (float)widthPoints);
                        // Progress is the fraction of shapes done, e.g. after the second of four
                        // shapes it is 0.5.
                        controller.SetProgress((index + 1.0) / itemsCount);
                    }

                    SaveSettings();

                    // All the work above is synchronous, so a completed task is returned.
                    return Task.CompletedTask;
                }, "fail to crop pictures");
            }
        }

        private void CurrentSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_isCurrentUpdating) return;

            switch (e.PropertyName)
            {
                // Only edits to width, height or unit let the selected preset recompute the
                // settings; other property changes are ignored.
                case nameof(CropSetting.CropWidth):
                case nameof(CropSetting.CropHeight):
                case nameof(CropSetting.Unit):
                    _isCurrentUpdating = true;
                    _selectedPreset.RefreshSettings(_selectedShapeRange, _currentSetting, _isLocked);
                    _isCurrentUpdating = false;
                    break;
            }
        }

        private void LoadSelectedShapes(Selection obj)
        {
            // With no shape range available the editor stays hidden and SelectedShapeRange is not
            // set.
            if (obj?.GetSelectedShapeRange(true) == null)
            {
                IsEditorVisible = false;
                return;
            }

            SelectedShapeRange = obj.GetSelectedShapeRange(true);
            if (_selectedPreset.Kind == PresetKind.Last)
                _selectedPreset.RefreshSettings(_selectedShapeRange, _currentSetting, false);
            // The editor is shown only if at least one selected shape is a picture.
            IsEditorVisible = SelectedShapeRange.OfType<Shape>().ToList().Any(t => t.Type == MsoShapeType.msoPicture);
        }

        /// <summary>
        /// Takes height before width, while CropShapePictureToSize takes width first. Shapes that
        /// are not pictures are skipped without any message.
        /// </summary>
        private static void CropShapePicture(Shape shape, float height, float width)
        {
            if (shape.Type != MsoShapeType.msoPicture) return;
            shape.CropShapePictureToSize(width, height);
        }
    }
}
