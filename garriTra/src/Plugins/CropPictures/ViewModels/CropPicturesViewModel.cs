/*
 * Crops the selected PowerPoint pictures to a target width and height, set through presets in a
 * dialog. On initialization it loads saved settings from JSON, selects the preset whose kind
 * matches the saved kind, and watches selection changes so the editor appears only when a picture
 * is selected. Width, height or unit edits, preset switches and lock changes call the selected
 * preset's RefreshSettings, with a flag that makes the change handler ignore the preset's own
 * writes. The crop command converts the size to points, crops each picture inside one undo entry
 * with a cancelable progress dialog, then saves the settings with the chosen preset kind.
 */
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Plugins.CropPictures.Models;
using garriTra.Plugins.CropPictures.Models.Presets;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace garriTra.Plugins.CropPictures.ViewModels
{
    public class CropPicturesViewModel : MetroFuncDialogModel
    {
        private IMvxCommand _cropPictures;
        private UserSettings _userSettings;
        /// <summary>
        /// While true, PropertyChangedEvent returns at once, so settings written by a preset
        /// refresh do not start another refresh.
        /// </summary>
        private bool _isPropertyChangedDisabled;
        private bool _isEditorVisible;
        private bool _isLocked;
        private ObservableCollection<Preset> _presets;
        private Preset _selectedPreset;
        private ShapeRange _selectedShapeRange;

        public CropPicturesViewModel()
        {
            CropUnitType = typeof(Unit);
            Title = "Crop pictures";

            // LoadSettings and the IsLocked setter call First on this list by kind, so they throw
            // if no preset here matches the requested kind.
            Presets = new ObservableCollection<Preset>(new List<Preset>
            {
                new Preset1X1(), 
                new Preset4X3(),
                new Preset16X9(), 
                new PresetCustom(), 
                new PresetLast()
            });

            _isLocked = false;
        }

        public Type CropUnitType { get; }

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
            // When the field is unset, a new empty collection is returned but not stored, so items
            // added to it are lost.
            get => _presets ?? new ObservableCollection<Preset>();
            set => SetProperty(ref _presets, value);
        }

        public Preset SelectedPreset
        {
            get => _selectedPreset;
            set
            {
                // IsSettingsEnabled depends on the preset kind, so it is raised on every change,
                // even to null.
                SetProperty(ref _selectedPreset, value);
                RaisePropertyChanged(nameof(IsSettingsEnabled));

                if (value != null)
                {
                    // The lock state is written to the field, not through IsLocked, so the
                    // IsLocked setter's switch to the Custom preset does not run.
                    _isLocked = value.IsLocked;
                    RaisePropertyChanged(nameof(IsLocked));

                    _isPropertyChangedDisabled = true;
                    value.RefreshSettings(SelectedShapeRange, CurrentSetting, _isLocked);
                }

                // This runs on both paths; when value is null the flag was never raised here, so
                // it only resets it.
                _isPropertyChangedDisabled = false;
            }
        }

        public UserSettings CurrentSetting
        {
            get => _userSettings;
            set => SetProperty(ref _userSettings, value);
        }
        
        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                SetProperty(ref _isLocked, value);
                
                // Turning the lock on refreshes only a Custom preset, and other presets are left
                // as they are.
                if (value == true)
                {
                    if (_selectedPreset?.Kind == PresetKind.Custom)
                    {
                        _isPropertyChangedDisabled = true;
                        _selectedPreset.RefreshSettings(SelectedShapeRange, CurrentSetting, true);
                        _isPropertyChangedDisabled = false;
                    }
                }
                else
                {
                    // Unlocking moves to the Custom preset by writing the field directly, so
                    // RefreshSettings is not called and no SelectedPreset change is raised.
                    _selectedPreset = _presets?.First(pr => pr.Kind == PresetKind.Custom);
                    RaisePropertyChanged(nameof(IsSettingsEnabled));
                }
            }
        }
        
        /// <summary>
        /// This is true for every kind except Last, and also when no preset is selected, because
        /// null is not equal to Last.
        /// </summary>
        public bool IsSettingsEnabled => _selectedPreset?.Kind != PresetKind.Last;
        
        public IMvxCommand CropPicturesCommand => _cropPictures ??= new MvxCommand(CropPicturesExecute);

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Settings must be loaded before GetShapes, because GetShapes may refresh the Last
            // preset with CurrentSetting.
            LoadSettings();
            if (Application != null)
                Application.WindowSelectionChange += GetShapes;
            GetShapes(ActiveWindow?.Selection);
        }

        public override async Task FinalizeViewModel()
        {
            if (Application != null)
                Application.WindowSelectionChange -= GetShapes;
            await base.FinalizeViewModel();
        }

        private void LoadSettings()
        {
            // Settings
            CurrentSetting = Properties.Settings.Default.GetJsonSetting(
                nameof(Properties.Settings.CropPicturesSettings), defaultValue: new UserSettings(null));
            
            // The setter refreshes the matched preset's settings. The handler is attached only
            // afterwards, and only to this loaded settings instance.
            SelectedPreset = _presets?.First(PresetKindEqualsCurrentKind);
            _userSettings.CropSettings.PropertyChanged += PropertyChangedEvent;
            RaisePropertyChanged(nameof(IsEditorVisible));
        }

        /// <summary>
        /// The selected preset kind is stored before saving, so LoadSettings can select the same
        /// preset next time. This is called only at the end of a crop run.
        /// </summary>
        private void Dispose()
        {
            // Settings
            if (_userSettings is { } userSettings)
            {
                if (SelectedPreset is { } preset)
                {
                    userSettings.Kind = preset.Kind;
                }

                Properties.Settings.Default.SetJsonSetting(
                    nameof(Properties.Settings.CropPicturesSettings), userSettings);
            }
        }

        private async void CropPicturesExecute()
        {
            // Both sizes start at zero, and the run is skipped unless the unit branch sets both.
            var valueHeightToCropTo = 0.0;
            var valueWidthToCropTo = 0.0;

            if (CurrentSetting is not null)
            {
                switch (CurrentSetting.CropSettings.Unit)
                {
                    case Unit.Millimeter:
                        valueHeightToCropTo = (float)UnitConverter.MillimeterToPoint(CurrentSetting.CropSettings.CropHeight);
                        valueWidthToCropTo = (float)UnitConverter.MillimeterToPoint(CurrentSetting.CropSettings.CropWidth);
                        break;
                    case Unit.Point:
                        valueHeightToCropTo = CurrentSetting.CropSettings.CropHeight;
                        valueWidthToCropTo = CurrentSetting.CropSettings.CropWidth;
                        break;
                    case Unit.SlidePercent:
                    {
                        // This only checks that the range has a last item. The slide size is taken
                        // from the whole range.
                        var currentShape = SelectedShapeRange?.Item(SelectedShapeRange.Count);
                        if (currentShape is not null)
                        {
                            var currentRange = SlideSizeHelper.GetSlideSize(SelectedShapeRange);
                            // The percentage is applied to the slide size. For example, a
                            // CropHeight of 50 on a 540-point-high slide gives 270 points.
                            valueHeightToCropTo = CurrentSetting.CropSettings.CropHeight / 100d * currentRange.Height;
                            valueWidthToCropTo = CurrentSetting.CropSettings.CropWidth / 100d * currentRange.Width;
                        }

                        break;
                    }
                }
            }
            
            // A zero in either dimension skips the run. This covers a user-entered 0 as well as a
            // unit case that set nothing.
            if (valueWidthToCropTo == 0.0 || valueHeightToCropTo == 0.0)
            {
                return;
            }

            await this.Try(controller =>
            {
                controller.SetTitle("Please wait...");
                controller.SetMessage("Data loading...");
                // The undo entry starts before any shape is changed, so the crops of one run can
                // be undone together.
                Application?.StartNewUndoEntry();
                controller.SetCancelable(true);
                var shapes = SelectedShapeRange?.OfType<Shape>().ToList();
                if (shapes is not null)
                {
                    for (int count = shapes.Count, i = 0; i < count; i++)
                    {
                        // Cancel is checked before each shape, and pictures cropped already stay
                        // cropped.
                        if (controller.IsCanceled)
                            break;

                        SetPictureWidthHeight(shapes[i], (float)valueWidthToCropTo, (float)valueHeightToCropTo);
                        // The progress value after shape i is (i+1)/count. For example, after 2 of
                        // 4 shapes it is 0.5.
                        controller.SetProgress(((double)i + 1)/count);
                    }
                }

                // Settings are saved even when the run was canceled part way.
                Dispose();
                return Task.CompletedTask;
            }, "Cropping pictures...");
        }

        private void PropertyChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            if (_isPropertyChangedDisabled)
                return;

            var pName = e.PropertyName;

            // Only width, height and unit edits reapply the preset; other Crop properties are
            // ignored here.
            if (pName == nameof(CurrentSetting.CropSettings.CropWidth) || pName == nameof(CurrentSetting.CropSettings.CropHeight)
                                                            || pName == nameof(CurrentSetting.CropSettings.Unit))
            {
                // The flag stays raised during the refresh, so the preset's writes back to width
                // and height do not re-enter this handler.
                _isPropertyChangedDisabled = true;

                if (SelectedPreset is not null)
                    SelectedPreset.RefreshSettings(SelectedShapeRange, CurrentSetting, IsLocked);
                _isPropertyChangedDisabled = false;
            }
        }

        private void GetShapes(Selection selection)
        {
            // When the range is null, the editor is hidden and the previous SelectedShapeRange is
            // kept.
            if (selection?.GetSelectedShapeRange(true) is null)
            {
                IsEditorVisible = false;
                return;
            }

            SelectedShapeRange = selection.GetSelectedShapeRange(true);
            
            // Only the Last preset is refreshed on a selection change, and always with the lock
            // off. The flag is not raised here, so width, height or unit changes from this refresh
            // reach PropertyChangedEvent, which refreshes the preset again with the current lock.
            if (_selectedPreset?.Kind == PresetKind.Last)
            {
                _selectedPreset.RefreshSettings(SelectedShapeRange, CurrentSetting, false);
            }
            
            // The editor shows when at least one selected shape is a picture. Other shapes are
            // skipped later by SetPictureWidthHeight.
            IsEditorVisible = SelectedShapeRange.OfType<Shape>().ToList().Any(t => t.Type == MsoShapeType.msoPicture);
        }

        private static void SetPictureWidthHeight(Shape currentShape, float valueWidthToCropTo,
            float valueHeightToCropTo)
        {
            // Non-picture shapes in a mixed selection are left untouched.
            if (currentShape.Type != MsoShapeType.msoPicture)
                return;

            CropPictureHelper.CropShapePictureToSize(currentShape, valueWidthToCropTo, valueHeightToCropTo);
        }

        /// <summary>
        /// This reads CurrentSetting, so settings must be loaded before it is used.
        /// </summary>
        private bool PresetKindEqualsCurrentKind(Preset preset) =>
            preset.Kind == CurrentSetting.Kind;
    }
}
