/*
 * Backs a window that lists PowerPoint theme color schemes, lets the user edit a copy of one,
 * saves it as XML, and applies schemes to the presentation or to the selected slides. After
 * initialization with the host Application, RefreshAll fills ColorSchemes from the user folder and
 * from the Office "Theme Colors" folder, and the view groups them by Location. Editing never
 * changes a listed item: EditColorScheme keeps the source in _lastColorScheme and exposes a Custom
 * clone as CurrentColorScheme. The save command compares that clone with the source to choose a
 * file path. Work that can fail runs inside the dialog coordinator's progress or message helpers,
 * and list changes are posted to the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Controls.ColorPicker;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.ColorLibrary.Helpers.ColorScheme;
using garriTra.Plugins.ColorLibrary.Models.ColorScheme;
using garriTra.Plugins.ColorLibrary.Properties;
using garriTra.Plugins.ColorLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ColorLibrary.ViewModels.ColorSchemesManager
{
    public partial class ColorSchemesMangerViewModel : MetroFuncWindowModel
    {
        /// <summary>
        /// Chains to the main constructor with a null dialog coordinator.
        /// </summary>
        public ColorSchemesMangerViewModel()
            : this(null)
        {
        }

        public ColorSchemesMangerViewModel(IDialogCoordinator dialogCoordinator)
            : base(dialogCoordinator)
        {
            // The collection is created before the grouping setup below, because the grouping is
            // attached to this instance's default view.
            _colorSchemes = new ObservableCollection<ColorSchemeModel>();

            Header = Resources.ColorSchemesManager;

            ContentType = typeof(ColorSchemesMangerView);

            // The grouping belongs to the default view of this collection instance. It groups by
            // the Location property, so custom and Office schemes appear as separate groups.
            CollectionViewSource.GetDefaultView(_colorSchemes).GroupDescriptions.Add(
                new PropertyGroupDescription("Location"));
        }

        public ObservableCollection<ColorSchemeModel> ColorSchemes
        {
            get => _colorSchemes;
            // MvvmLight's Set raises PropertyChanged only when the new value differs from the
            // stored one.
            set => Set(() => ColorSchemes, ref _colorSchemes, value);
        }

        public ColorSchemeModel CurrentColorScheme
        {
            get => _currentColorScheme;
            // Holds the clone being edited, never an item from ColorSchemes. See EditColorScheme.
            set => Set(() => CurrentColorScheme, ref _currentColorScheme, value);
        }

        public bool IsEditorOpen
        {
            get => _isEditorOpen;
            set => Set(() => IsEditorOpen, ref _isEditorOpen, value);
        }

        public RelayCommand CreateFromCurrentSlideCommand
        {
            // Each command is created on first access and then cached, so bindings always see the
            // same instance.
            get { return _createFromCurrentSlideCommand ?? (_createFromCurrentSlideCommand = new RelayCommand(ExecuteCreateFromCurrentSlideCommand)); }
        }

        public RelayCommand CreateFromSlideMasterCommand
        {
            get { return _createFromSlideMasterCommand ?? (_createFromSlideMasterCommand = new RelayCommand(ExecuteCreateFromSlideMasterCommand)); }
        }

        public RelayCommand<ColorSchemeModel> EditColorSchemeCommand
        {
            get { return _editColorSchemeCommand ?? (_editColorSchemeCommand = new RelayCommand<ColorSchemeModel>(ExecuteEditColorSchemeCommand)); }
        }

        public RelayCommand<ColorSchemeModel> ApplyToPresentationCommand
        {
            get
            {
                return _applyToPresentationCommand ??
                       (_applyToPresentationCommand = new RelayCommand<ColorSchemeModel>(ExecuteApplyToPresentationCommand));
            }
        }

        public RelayCommand<ColorSchemeModel> ApplyToSlidesCommand
        {
            get { return _applyToSlidesCommand ?? (_applyToSlidesCommand = new RelayCommand<ColorSchemeModel>(ExecuteApplyToSlidesCommand)); }
        }

        public RelayCommand<ColorSchemeModel> DeleteColorSchemeCommand
        {
            get
            {
                return _deleteColorSchemeCommand ??
                       (_deleteColorSchemeCommand = new RelayCommand<ColorSchemeModel>(ExecuteDeleteColorSchemeCommand));
            }
        }

        public RelayCommand<ColorSchemeModel> OpenFileLocationCommand
        {
            get
            {
                return _openFileLocationCommand ??
                       (_openFileLocationCommand = new RelayCommand<ColorSchemeModel>(ExecuteOpenFileLocationCommand));
            }
        }

        public RelayCommand<ColorModel> PickColorCommand
        {
            get { return _pickColorCommand ?? (_pickColorCommand = new RelayCommand<ColorModel>(ExecutePickColorCommand)); }
        }

        public RelayCommand<ColorSchemeModel> ResetColorSchemeCommand
        {
            get
            {
                return _resetColorSchemeCommand ??
                       (_resetColorSchemeCommand = new RelayCommand<ColorSchemeModel>(ExecuteResetColorSchemeCommand));
            }
        }

        public RelayCommand<ColorSchemeModel> SaveColorSchemeCommand
        {
            get
            {
                return _saveColorSchemeCommand ??
                       (_saveColorSchemeCommand = new RelayCommand<ColorSchemeModel>(ExecuteSaveColorSchemeCommand));
            }
        }

        public override void InitializeViewModel(Application application)
        {
            // InitializeBasicViewModel runs the base initialization again itself, so this override
            // ends up calling it twice.
            base.InitializeViewModel(application);

            InitializeBasicViewModel(application);
        }

        /// <summary>
        /// With load set to false, only the folder paths are resolved and the list is left as it
        /// is.
        /// </summary>
        public void InitializeBasicViewModel(Application application, bool load = true)
        {
            base.InitializeViewModel(application);

            // Without a host application, neither folder path can be resolved, so nothing is
            // loaded.
            if (Application == null)
            {
                return;
            }

            _userColorSchemeFolerPath = ColorSchemeHelper.UserColorSchemeFolerPath;

            // The Office theme folder sits next to the host executable. If the directory name is
            // null, _systemColorSchemeFolderPath keeps its previous value.
            var path = Path.GetDirectoryName(Application.Path);

            if (path != null)
            {
                // Only the integer part of the version is kept, parsed with the invariant culture
                // so the decimal point is read the same in every locale. For example, version
                // "16.0" gives "Document Themes 16\Theme Colors" beside the executable.
                _systemColorSchemeFolderPath = Path.Combine(path,
                    $"Document Themes {(int)double.Parse(Application.Version, System.Globalization.CultureInfo.InvariantCulture)}", "Theme Colors");
            }

            if (load)
            {
                RefreshAll();
            }
        }

        private async void RefreshAll()
        {
            await DialogCoordinator.ShowSimpleProgressAsync(this, Controls.Properties.Resources.Loading,
                Controls.Properties.Resources.PleaseBePatient, controller =>
                {
                    // ColorSchemes is bound to the view, so clearing and filling it is dispatched
                    // to the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Clearing first means a refresh replaces the list instead of appending
                        // duplicates. User schemes are added before Office ones.
                        ColorSchemes.Clear();
                        LoadFromUserColorSchemeFolder();
                        LoadFromSystemColorSchemeFolder();
                    });
                }, @"error to load color schemes");
        }

        private void LoadFromUserColorSchemeFolder()
        {
            // A missing folder is not an error; the list simply gets no custom entries.
            if (!Directory.Exists(_userColorSchemeFolerPath))
            {
                return;
            }

            // Directory.GetFiles without a search option reads only the top level of the folder,
            // so XML files in subfolders are ignored.
            foreach (var colorScheme in Directory.GetFiles(_userColorSchemeFolerPath, "*.xml").Select(s
                => ColorSchemeModel.FromXmlFilePath(s, ColorSchemeLocation.Custom)))
            {
                ColorSchemes.Add(colorScheme);
            }
        }

        private void LoadFromSystemColorSchemeFolder()
        {
            // Directory.Exists returns false for a null path, so an unresolved system folder is
            // skipped the same way as a missing one.
            if (!Directory.Exists(_systemColorSchemeFolderPath))
            {
                return;
            }

            foreach (var colorScheme in Directory.GetFiles(_systemColorSchemeFolderPath, "*.xml").Select(s
                => ColorSchemeModel.FromXmlFilePath(s, ColorSchemeLocation.Office)))
            {
                ColorSchemes.Add(colorScheme);
            }
        }

        private void EditColorScheme(ColorSchemeModel colorScheme)
        {
            // The source is kept so that saving can tell whether it was custom and whether the
            // name changed.
            _lastColorScheme = colorScheme;

            // Editing a clone leaves the listed item untouched until a save. Marking it Custom
            // means the save writes to the user folder.
            var newColorScheme = colorScheme.Clone();
            newColorScheme.Location = ColorSchemeLocation.Custom;

            CurrentColorScheme = newColorScheme;

            IsEditorOpen = true;
        }

        private void ExecuteCreateFromCurrentSlideCommand()
        {
            // With no slide selected, the command does nothing and the editor stays closed.
            var currentSlideRange = ShapeRangeHelper.GetSelectedSlideRange(ActiveWindow.Selection);

            if (currentSlideRange == null)
            {
                return;
            }

            // Reads the colors applied to the selected slide range. The slide-master command below
            // reads the master's theme instead.
            var themeColorScheme = currentSlideRange.ThemeColorScheme;

            if (themeColorScheme == null)
            {
                return;
            }

            var newColorScheme = ColorSchemeModel.FromThemeColorScheme(themeColorScheme);

            EditColorScheme(newColorScheme);
        }

        private void ExecuteCreateFromSlideMasterCommand()
        {
            var currentSlideRange = ShapeRangeHelper.GetSelectedSlideRange(ActiveWindow.Selection);

            if (currentSlideRange == null)
            {
                return;
            }

            // Takes the scheme from the master's theme rather than from the slide, so per-slide
            // overrides are ignored.
            var themeColorScheme = currentSlideRange.Master.Theme.ThemeColorScheme;

            if (themeColorScheme == null)
            {
                return;
            }

            var newColorScheme = ColorSchemeModel.FromThemeColorScheme(themeColorScheme);

            EditColorScheme(newColorScheme);
        }

        private void ExecuteEditColorSchemeCommand(ColorSchemeModel colorScheme)
        {
            EditColorScheme(colorScheme);
        }

        private async void ExecuteApplyToPresentationCommand(ColorSchemeModel colorScheme)
        {
            await DialogCoordinator.ShowSimpleProgressAsync(this, Controls.Properties.Resources.Applying,
                Controls.Properties.Resources.PleaseBePatient,
                controller =>
                {
                    // A new undo entry is opened before the presentation is changed.
                    UndoHelper.NewUndoEntry(Application);

                    // The scheme is applied from its XML file, so only schemes that have a
                    // FilePath can be applied.
                    ColorSchemeHelper.ApplyToPresentation(ActivePresentation, colorScheme.FilePath);
                }, $@"apply color scheme error: {colorScheme.FilePath}");
        }

        private async void ExecuteApplyToSlidesCommand(ColorSchemeModel colorScheme)
        {
            await DialogCoordinator.ShowSimpleProgressAsync(this, Controls.Properties.Resources.Applying,
                Controls.Properties.Resources.PleaseBePatient,
                controller =>
                {
                    var selection = ShapeRangeHelper.GetSelectedSlideRange(ActiveWindow.Selection);

                    // The Cast call runs only when a slide range exists. Otherwise slides is null
                    // and the command returns before any undo entry is created.
                    var slides = selection?.Cast<Slide>();

                    if (slides == null)
                    {
                        return;
                    }

                    UndoHelper.NewUndoEntry(Application);

                    ColorSchemeHelper.ApplyToSlides(slides, colorScheme.FilePath);
                }, $@"apply color scheme error: {colorScheme.FilePath}");
        }

        private async void ExecuteDeleteColorSchemeCommand(ColorSchemeModel colorScheme)
        {
            await DialogCoordinator.ShowSimpleMessageAsync(this,
                async () =>
                {
                    // Only a Negative answer stops the deletion; any other result goes on to
                    // delete the file.
                    var result = await DialogCoordinator.ShowMessageAsync(this, "lorneRix Tools",
                        Resources.ColorSchemesManger_ConfirmDelete, MessageDialogStyle.AffirmativeAndNegative);

                    if (result == MessageDialogResult.Negative)
                    {
                        return;
                    }

                    // The file is deleted before the list entry is removed. If deletion throws,
                    // the entry stays in the list and the message helper receives the error text.
                    FileHelper.DeleteFile(colorScheme.FilePath);

                    DispatcherHelper.CheckBeginInvokeOnUI(() => ColorSchemes.Remove(colorScheme));
                }, $@"error to delete color scheme: {colorScheme.FilePath}");
        }

        private async void ExecuteOpenFileLocationCommand(ColorSchemeModel colorScheme)
        {
            await DialogCoordinator.ShowSimpleMessageAsync(this,
                () => { WindowsExplorerHelper.OpenFilePath(colorScheme.FilePath); },
                $@"error to open file location: {colorScheme.FilePath}");
        }

        private void ExecuteResetColorSchemeCommand(ColorSchemeModel colorScheme)
        {
            // Re-cloning the given scheme replaces CurrentColorScheme and discards the edits made
            // so far.
            EditColorScheme(colorScheme);
        }

        private async void ExecuteSaveColorSchemeCommand(ColorSchemeModel colorScheme)
        {
            await DialogCoordinator.ShowSimpleMessageAsync(this, () =>
                {
                    // Both flags refer to the scheme the editor was opened from, not to the edited
                    // clone.
                    var isCustomColorScheme = _lastColorScheme.Location == ColorSchemeLocation.Custom;
                    var isSameName = _lastColorScheme.Name == colorScheme.Name;

                    // The scheme name is turned into a file name. By default the scheme is written
                    // as "<name>.xml" in the user folder, overwriting any file with that name.
                    var fileName = FileHelper.ValidFileName(colorScheme.Name);

                    var fileLocalName = $"{fileName}.xml";

                    var newFilePath = Path.Combine(ColorSchemeHelper.UserColorSchemeFolerPath, fileLocalName);

                    // An Office scheme saved under its own name gets a random suffix, such as
                    // "Name-xxxxxxxx.xxx.xml", so it does not take the plain name in the user
                    // folder.
                    if (!isCustomColorScheme && isSameName)
                    {
                        newFilePath = Path.Combine(ColorSchemeHelper.UserColorSchemeFolerPath,
                            $@"{fileName}-{Path.GetRandomFileName()}.xml");
                    }
                    else if (isCustomColorScheme && isSameName && !string.IsNullOrEmpty(_lastColorScheme.FilePath) && Path.GetDirectoryName(_lastColorScheme.FilePath) == ColorSchemeHelper.UserColorSchemeFolerPath)
                    {
                        // A custom scheme saved under the same name, whose file already lives in
                        // the user folder, overwrites its own file in place.
                        newFilePath = _lastColorScheme.FilePath;
                    }

                    // The file is written first, because applying reads the scheme back from this
                    // path.
                    colorScheme.Save(newFilePath);

                    // Saving also applies the result to the active presentation right away.
                    ColorSchemeHelper.ApplyToPresentation(ActivePresentation, newFilePath);

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // A clone goes into the list, so later edits to CurrentColorScheme do not
                        // show through in the list entry.
                        var targetColorScheme = colorScheme.Clone();

                        // The old entry is removed whenever it was custom with the same name,
                        // whichever path was chosen above. In every other case the old entry stays
                        // and the new one is added beside it.
                        if (isCustomColorScheme && isSameName)
                        {
                            ColorSchemes?.Remove(_lastColorScheme);
                        }

                        // New and updated schemes are inserted at index 0, so they appear first
                        // within their group.
                        ColorSchemes?.Insert(0, targetColorScheme);
                    });

                    IsEditorOpen = false;
                }, $@"error to save color scheme: {CurrentColorScheme.FilePath}");
        }

        private void ExecutePickColorCommand(ColorModel colorModel)
        {
            // The picker opens on the model's current color.
            var picker = new ColorPickerDialog
            {
                InitialColor = colorModel.RgbColor.ToColor()
            };

            var dialogResult = picker.ShowDialog();

            // ShowDialog returns a nullable bool, and anything other than true, including null,
            // leaves the color unchanged.
            if (dialogResult != true)
            {
                return;
            }

            var selectedColor = picker.SelectedColor;

            // A new brush is assigned instead of changing the existing one, so the model sees a
            // property change.
            colorModel.Brush = new SolidColorBrush(selectedColor);
        }
    }
}
