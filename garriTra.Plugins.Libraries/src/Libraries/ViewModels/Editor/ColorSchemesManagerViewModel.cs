/*
 * Backs a dialog that lists PowerPoint color scheme XML files from a per-user folder and from the
 * Office theme colors folder. It lets the user derive a scheme from the selected slide or its
 * master, edit it, save it, delete it and apply it. Initialization works out both folder paths
 * from the running application, then fills ColorSchemes on the UI thread, grouped by Location.
 * Editing works on a clone held in CurrentOfficeColorScheme, while the untouched original stays in
 * _resetColorSchemeModel, which Reset and Save both read. Slow or failing actions run through the
 * dialog coordinator progress and message helpers, each with its own error text.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Controls.Controls;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.ViewModels;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Models.OfficeColor;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Properties;
using Microsoft.Office.Interop.PowerPoint;
using Prism.Commands;
using Prism.Mvvm;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Libraries.ViewModels.Editor
{
    public class ColorSchemesManagerViewModel : MetroFuncDialogModel
    {
        #region Fields

        private DelegateCommand<OfficeColorSchemeModel> _applyToPresentationCommand;
        private DelegateCommand<OfficeColorSchemeModel> _applyToSlidesCommand;
        private ObservableCollection<OfficeColorSchemeModel> _colorSchemes;
        private DelegateCommand _createFromCurrentSlideCommand;
        private DelegateCommand _createFromSlideMasterCommand;
        private OfficeColorSchemeModel _currentOfficeColorScheme;
        private DelegateCommand<OfficeColorSchemeModel> _deleteColorSchemeCommand;
        private DelegateCommand<OfficeColorSchemeModel> _editColorSchemeCommand;
        private bool _isEditorOpen;
        private DelegateCommand<OfficeColorSchemeModel> _openFileLocationCommand;
        private DelegateCommand<OfficeThemeColor> _pickColorCommand;
        private DelegateCommand _resetColorSchemeCommand;
        /// <summary>
        /// Original scheme chosen for editing, kept unmodified so Reset can re-clone it and Save
        /// can compare its Location, Name and FilePath with the edited copy.
        /// </summary>
        private OfficeColorSchemeModel _resetColorSchemeModel;
        private DelegateCommand<OfficeColorSchemeModel> _saveColorSchemeCommand;
        /// <summary>
        /// Office theme colors folder; stays null when the application path has no parent
        /// directory, and Directory.Exists(null) is false, so template loading is then skipped.
        /// </summary>
        private string _themeColorsFolderPath;
        private string _userColorSchemesFolderPath;

        #endregion

        #region Constructors

        public ColorSchemesManagerViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
            ColorSchemes = new ObservableCollection<OfficeColorSchemeModel>();

            Header = Resources.ColorSchemesManager;
            ViewType = typeof(ColorSchemesManagerDialog);

            // The default view belongs to this collection instance, so grouping by Location
            // applies only to it; a different collection assigned through the ColorSchemes setter
            // would get its own default view without this grouping.
            var viewSource = CollectionViewSource.GetDefaultView(ColorSchemes);
            viewSource.GroupDescriptions.Add(new PropertyGroupDescription(nameof(OfficeColorSchemeModel.Location)));
        }

        #endregion

        #region Properties

        public ObservableCollection<OfficeColorSchemeModel> ColorSchemes
        {
            get => _colorSchemes;
            set => SetProperty(ref _colorSchemes, value);
        }

        public OfficeColorSchemeModel CurrentOfficeColorScheme
        {
            get => _currentOfficeColorScheme;
            set => SetProperty(ref _currentOfficeColorScheme, value);
        }

        public bool IsEditorOpen
        {
            get => _isEditorOpen;
            set => SetProperty(ref _isEditorOpen, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on its first read and cached in its field, so every binding gets
        /// the same instance.
        /// </summary>
        public DelegateCommand CreateFromCurrentSlideCommand =>
            _createFromCurrentSlideCommand ?? (_createFromCurrentSlideCommand =
                new DelegateCommand(CreateFromCurrentSlide));

        public DelegateCommand CreateFromSlideMasterCommand =>
            _createFromSlideMasterCommand ?? (_createFromSlideMasterCommand =
                new DelegateCommand(CreateFromSlideMaster));

        public DelegateCommand<OfficeColorSchemeModel> EditColorSchemeCommand =>
            _editColorSchemeCommand ?? (_editColorSchemeCommand =
                new DelegateCommand<OfficeColorSchemeModel>(EditColorScheme));

        public DelegateCommand<OfficeColorSchemeModel> ApplyToPresentationCommand =>
            _applyToPresentationCommand ?? (_applyToPresentationCommand =
                new DelegateCommand<OfficeColorSchemeModel>(ApplyToPresentation));

        public DelegateCommand<OfficeColorSchemeModel> ApplyToSlidesCommand =>
            _applyToSlidesCommand ?? (_applyToSlidesCommand =
                new DelegateCommand<OfficeColorSchemeModel>(ApplyToSlides));

        public DelegateCommand<OfficeColorSchemeModel> DeleteColorSchemeCommand =>
            _deleteColorSchemeCommand ?? (_deleteColorSchemeCommand =
                new DelegateCommand<OfficeColorSchemeModel>(DeleteColorScheme));

        public DelegateCommand<OfficeColorSchemeModel> OpenFileLocationCommand =>
            _openFileLocationCommand ?? (_openFileLocationCommand =
                new DelegateCommand<OfficeColorSchemeModel>(OpenFileLocation));

        public DelegateCommand<OfficeThemeColor> PickColorCommand => _pickColorCommand ?? (_pickColorCommand =
            new DelegateCommand<OfficeThemeColor>(PickColor));

        public DelegateCommand ResetColorSchemeCommand => _resetColorSchemeCommand ?? (_resetColorSchemeCommand =
            new DelegateCommand(ResetColorScheme));

        public DelegateCommand<OfficeColorSchemeModel> SaveColorSchemeCommand => _saveColorSchemeCommand ??
            (_saveColorSchemeCommand = new DelegateCommand<OfficeColorSchemeModel>(SaveColorScheme));

        #endregion

        #region Overrides of BindableBase

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            InitializeBasicViewModel(Application, true);
        }

        public void InitializeBasicViewModel(Application application, bool load = true)
        {
            base.InitializeViewModel();

            // Without an application neither folder path is set and nothing is loaded, so the list
            // stays empty.
            if (Application == null) return;

            _userColorSchemesFolderPath = ColorSchemeHelper.UserColorSchemesFolderPath;

            var parentFolderPath = System.IO.Path.GetDirectoryName(Application.Path);
            if (parentFolderPath != null)
                _themeColorsFolderPath = System.IO.Path.Combine(parentFolderPath,
                    $"Document Themes {(int)double.Parse(Application.Version, CultureInfo.InvariantCulture)}",
                    "Theme Colors");

            //  加载方案
            if (load) LoadOfficeColorSchemesAsync();
        }

        #endregion

        #region 成员方法

        private async void LoadOfficeColorSchemesAsync()
        {
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                DialogCoordinator, ThisViewModel,
                Controls.Properties.Resources.Loading,
                Controls.Properties.Resources.PleaseBePatient,
                delegate { DispatcherHelper.CheckBeginInvokeOnUi(delegate
                {
                    ColorSchemes.Clear();
                    LoadUserOfficeColorScheme();
                    LoadOfficeColorScheme();
                }); },
                "fail to load color schemes");
        }

        private void LoadUserOfficeColorScheme()
        {
            // A missing user folder is not an error; it simply contributes no schemes.
            if (!Directory.Exists(_userColorSchemesFolderPath)) return;

            foreach (var officeColorScheme in Directory
                .GetFiles(_userColorSchemesFolderPath, "*.xml")
                .Select(s =>
                    OfficeColorSchemeModel.FromXmlFilePath(s, ColorSchemeLocation.Options))) ColorSchemes.Add(
                    officeColorScheme);
        }

        private void LoadOfficeColorScheme()
        {
            if (!Directory.Exists(_themeColorsFolderPath)) return;

            foreach (var officeColorScheme in Directory
                .GetFiles(_themeColorsFolderPath, "*.xml")
                .Select(s =>
                    OfficeColorSchemeModel.FromXmlFilePath(s, ColorSchemeLocation.Template))) ColorSchemes.Add(
                    officeColorScheme);
        }

        private void SetCurrentOfficeColorScheme(OfficeColorSchemeModel officeColorScheme)
        {
            // The original is stored before cloning so a later reset discards all edits made to
            // the clone.
            _resetColorSchemeModel = officeColorScheme;

            var model = officeColorScheme.Clone();
            // The clone is retagged as Options because any save writes into the user folder,
            // whatever the source was.
            model.Location = ColorSchemeLocation.Options;

            CurrentOfficeColorScheme = model;
        }

        private void CreateFromCurrentSlide()
        {
            // The null-conditional operator yields null when no slide range is selected, and the
            // method then returns without changing the current scheme.
            var officeTheme = SlideHelper.GetSelectedSlideRange(ActiveWindow.Selection)?.ThemeColorScheme;
            if (officeTheme == null) return;

            var officeColorScheme = OfficeColorSchemeModel.FromThemeColorScheme(officeTheme);
            SetCurrentOfficeColorScheme(officeColorScheme);
        }

        private void CreateFromSlideMaster()
        {
            // The chain reads the theme of the selected range's master instead of the slide's own
            // color scheme; with no selected range it short-circuits to null.
            var officeTheme = SlideHelper.GetSelectedSlideRange(ActiveWindow.Selection)?.Master.Theme.ThemeColorScheme;
            if (officeTheme == null) return;

            var officeColorScheme = OfficeColorSchemeModel.FromThemeColorScheme(officeTheme);
            SetCurrentOfficeColorScheme(officeColorScheme);
        }

        private void EditColorScheme(OfficeColorSchemeModel officeColorScheme)
        {
            SetCurrentOfficeColorScheme(officeColorScheme);
        }

        private async void ApplyToPresentation(OfficeColorSchemeModel officeColorScheme)
        {
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                DialogCoordinator, ThisViewModel,
                Controls.Properties.Resources.Applying,
                Controls.Properties.Resources.PleaseBePatient,
                delegate
                {
                    // The undo entry is opened before the theme file is applied, so it comes ahead
                    // of the change it groups.
                    UndoHelper.NewUndoEntry(Application);
                    ColorSchemeHelper.ApplyToPresentation(ActivePresentation, officeColorScheme.FilePath);
                },
                $"apply color scheme error: {officeColorScheme.FilePath}");
        }

        private async void ApplyToSlides(OfficeColorSchemeModel officeColorScheme)
        {
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                DialogCoordinator, ThisViewModel,
                Controls.Properties.Resources.Applying,
                Controls.Properties.Resources.PleaseBePatient,
                delegate
                {
                    var selectedSlideRange = SlideHelper.GetSelectedSlideRange(ActiveWindow.Selection);
                    // OfType keeps only Slide items from the range; with no selected range the
                    // list is null and the method returns before any undo entry is made.
                    var selectedSlides = selectedSlideRange?.OfType<Slide>().ToList();
                    if (selectedSlides == null) return;

                    UndoHelper.NewUndoEntry(Application);
                    ColorSchemeHelper.ApplyToSlides(selectedSlides, officeColorScheme.FilePath);
                },
                $"apply color scheme error: {officeColorScheme.FilePath}");
        }

        private async void DeleteColorScheme(OfficeColorSchemeModel officeColorScheme)
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, async () =>
                {
                    var response = await DialogCoordinator.ShowConfirmAsync(ThisViewModel,
                        Controls.Properties.Resources.Error,
                        Resources.ColorSchemesManger_ConfirmDelete);
                    // A null result counts as a refusal, so only an explicit confirmation goes on
                    // to delete the file.
                    if (response.DialogResult != true) return;

                    // The file is deleted before the list entry is removed, so if deletion throws,
                    // the entry stays visible.
                    FileHelper.DeleteFile(officeColorScheme.FilePath);

                    DispatcherHelper.CheckBeginInvokeOnUi(delegate { ColorSchemes.Remove(officeColorScheme); });
                },
                $"fail to delete color scheme: {officeColorScheme.FilePath}");
        }

        private async void OpenFileLocation(OfficeColorSchemeModel officeColorScheme)
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                delegate { WindowsExplorerHelper.OpenFilePath(officeColorScheme.FilePath); },
                $"fail to open file location: {officeColorScheme.FilePath}");
        }

        private void PickColor(OfficeThemeColor officeThemeColor)
        {
            var colorPicker = new ColorPickerDialog(officeThemeColor.Brush.Color);
            colorPicker.ShowDialog();
            // A cancelled or closed picker leaves the brush as it was.
            if (colorPicker.DialogResult != true) return;

            var color = colorPicker.SelectedColor;
            // A new brush is assigned instead of changing the old one's Color, so the Brush
            // property setter runs for the change.
            officeThemeColor.Brush = new SolidColorBrush(color);
        }

        private void ResetColorScheme()
        {
            // Reset needs an earlier edit or create call; it clones the stored original again, so
            // the new clone has none of the edits made so far.
            SetCurrentOfficeColorScheme(_resetColorSchemeModel);
        }

        private async void SaveColorScheme(OfficeColorSchemeModel officeColorScheme)
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                delegate
                {
                    // isFromUserFolder tells whether the original came from the user folder;
                    // isNameExisted tells whether the edited name still matches the original's
                    // name.
                    var isFromUserFolder = _resetColorSchemeModel.Location == ColorSchemeLocation.Options;
                    var isNameExisted =
                        _resetColorSchemeModel.Name == officeColorScheme.Name;

                    // The name is made a valid file name first, and the default target is
                    // <name>.xml in the user folder; this is used whenever the name was changed.
                    var name = FileHelper.ValidFileName(officeColorScheme.Name);
                    var fileName = $"{name}.xml";
                    var filePath = System.IO.Path.Combine(ColorSchemeHelper.UserColorSchemesFolderPath, fileName);
                    // A template scheme saved under its unchanged name gets a random suffix;
                    // GetRandomFileName returns a name with its own dot, so the result looks like
                    // "Name-xxxxxxxx.xxx.xml".
                    if (!isFromUserFolder && isNameExisted)
                        filePath = System.IO.Path.Combine(ColorSchemeHelper.UserColorSchemesFolderPath,
                            $"{name}-{System.IO.Path.GetRandomFileName()}.xml");
                    // A user scheme saved under its unchanged name overwrites its own file, if it
                    // has a path, instead of creating a new one.
                    if (isFromUserFolder && isNameExisted && !string.IsNullOrEmpty(_resetColorSchemeModel.FilePath))
                        filePath = _resetColorSchemeModel.FilePath;

                    officeColorScheme.Save(filePath);

                    // The saved file is applied at once to the whole active presentation, not only
                    // to the selected slides.
                    ColorSchemeHelper.ApplyToPresentation(ActivePresentation, filePath);

                    DispatcherHelper.CheckBeginInvokeOnUi(delegate
                    {
                        var model = officeColorScheme.Clone();
                        // Only an in-place overwrite removes the old entry; in every other case
                        // the original stays listed, and the clone is inserted first in either
                        // case.
                        if (isFromUserFolder && isNameExisted) ColorSchemes?.Remove(_resetColorSchemeModel);

                        ColorSchemes?.Insert(0, model);
                    });

                    // The editor closes only after the save and the apply both return, since an
                    // exception in either skips this line.
                    IsEditorOpen = false;
                },
                $"fail to save color scheme: {CurrentOfficeColorScheme.FilePath}");
        }

        #endregion
    }
}
