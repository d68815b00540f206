/*
 * Lists theme color scheme XML files from two folders, the user's custom folder and a
 * version-numbered folder beside the Office install, and lets the user create, edit, save, delete,
 * apply or open them. Editing always works on a copy: EditColorScheme keeps the chosen scheme in
 * _oldOfficeColorScheme and exposes a Custom-located clone as CurrentOfficeColorScheme, with
 * IsEditorOpen showing the editor. SaveColorSchemeCommand compares that clone with the kept
 * original to choose a file path, writes and applies it, then updates the list.
 * InitializeBasicViewModel must set both folder paths before LoadColorSchemesAsync reads them, and
 * list changes made from dialog callbacks are posted to the UI thread.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Interop.PowerPoint;
using Core = Microsoft.Office.Core;
using MahApps.Metro.Controls.Dialogs;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Helpers;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.ColorLibrary.Helpers.ColorScheme;
using garriTra.Controls.Controls.ColorPicker;
using System.Windows.Media;

namespace garriTra.Plugins.ColorLibrary.ViewModels
{
    /// <summary>
    /// Dialog view model behind ColorSchemesManagerView; each command is created lazily on first
    /// access and then reused.
    /// </summary>
    public class ColorSchemesMangerViewModel : MetroFuncDialogModel
    {
        RelayCommand<OfficeColorSchemeModel> _applyToSlidesCommand;
        RelayCommand<OfficeColorSchemeModel> _applyToPresentationCommand;
        ObservableCollection<OfficeColorSchemeModel> _colorSchemes;
        RelayCommand _createFromCurrentSlideCommand;
        RelayCommand _createFromSlideMasterCommand;
        OfficeColorSchemeModel _currentOfficeColorScheme;
        RelayCommand<OfficeColorSchemeModel> _deleteColorSchemeCommand;
        RelayCommand<OfficeColorSchemeModel> _editColorSchemeCommand;
        bool _isEditorOpen;
        /// <summary>
        /// Scheme most recently passed to EditColorScheme; saving reads its Location, Name and
        /// FilePath to decide between overwriting and creating a file.
        /// </summary>
        OfficeColorSchemeModel _oldOfficeColorScheme;
        RelayCommand<OfficeColorSchemeModel> _openFileLocationCommand;
        RelayCommand<OfficeThemeColor> _pickColorCommand;
        RelayCommand<OfficeColorSchemeModel> _resetColorSchemeCommand;
        RelayCommand<OfficeColorSchemeModel> _saveColorSchemeCommand;
        /// <summary>
        /// Both folder paths are filled by InitializeBasicViewModel and stay null if Application is
        /// null, in which case loading skips them because Directory.Exists returns false.
        /// </summary>
        string customFolderPath;
        string presentationColorSchemePath;

        public ColorSchemesMangerViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            _colorSchemes = new ObservableCollection<OfficeColorSchemeModel>();
            Header = Properties.Resources.ColorSchemesManager;
            ViewType = typeof(Views.ColorSchemesManagerView);
            // Groups the default collection view by Location, so custom and Office schemes appear
            // in separate groups.
            CollectionViewSource.GetDefaultView(_colorSchemes).GroupDescriptions.Add(new PropertyGroupDescription(nameof(OfficeColorSchemeModel.Location)));
        }

        public ObservableCollection<OfficeColorSchemeModel> ColorSchemes
        {
            get { return _colorSchemes; }
            set { Set(() => ColorSchemes, ref _colorSchemes, value); }
        }

        public OfficeColorSchemeModel CurrentOfficeColorScheme
        {
            get { return _currentOfficeColorScheme; }
            set { Set(() => CurrentOfficeColorScheme, ref _currentOfficeColorScheme, value); }
        }

        public bool IsEditorOpen
        {
            get { return _isEditorOpen; }
            set { Set(() => IsEditorOpen, ref _isEditorOpen, value); }
        }

        public RelayCommand CreateFromCurrentSlideCommand
        {
            get
            {
                return _createFromCurrentSlideCommand ?? (_createFromCurrentSlideCommand =
                    new RelayCommand(
                        () =>
                        {
                            // With no slide range the ?. yields null and the command does nothing;
                            // otherwise the slides' own theme colors seed a new editor copy.
                            Microsoft.Office.Core.ThemeColorScheme colorScheme = ActiveWindow.Selection.GetSelectedSlideRange()?.ThemeColorScheme;
                            if (colorScheme == null) return;
                            OfficeColorSchemeModel officeColorScheme = OfficeColorSchemeModel.FromThemeColorScheme(colorScheme);
                            EditColorScheme(officeColorScheme);
                        })
                    );
            }
        }
        public RelayCommand CreateFromSlideMasterCommand
        {
            get
            {
                return _createFromSlideMasterCommand ?? (_createFromSlideMasterCommand =
                    new RelayCommand(
                        () =>
                        {
                            // Same as creating from the current slide, but reads the colors from
                            // the theme of the selected range's slide master.
                            Microsoft.Office.Core.ThemeColorScheme colorScheme = ActiveWindow.Selection.GetSelectedSlideRange()?.Master.Theme.ThemeColorScheme;
                            if (colorScheme == null) return;
                            OfficeColorSchemeModel officeColorScheme = OfficeColorSchemeModel.FromThemeColorScheme(colorScheme);
                            EditColorScheme(officeColorScheme);
                        })
                    );
            }
        }

        public RelayCommand<OfficeColorSchemeModel> EditColorSchemeCommand
        {
            get
            {
                return _editColorSchemeCommand ?? (_editColorSchemeCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        (officeColorScheme) =>
                        {
                            EditColorScheme(officeColorScheme);
                        })
                    );
            }
        }

        public RelayCommand<OfficeColorSchemeModel> ApplyToPresentationCommand
        {
            get
            {
                return _applyToPresentationCommand ?? (_applyToPresentationCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        async (officeColorScheme) =>
                        {
                            await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Applying, Controls.Properties.Resources.PleaseBePatient, (controller) =>
                            {
                                // The undo entry is opened inside the progress callback, just
                                // before the presentation's colors change.
                                UndoHelper.NewUndoEntry(Application);
                                ColorSchemeHelper.ApplyToPresentation(ActivePresentation, officeColorScheme.FilePath);
                            }, $"{officeColorScheme.FilePath}");
                        })
                    );
            }
        }

        public RelayCommand<OfficeColorSchemeModel> ApplyToSlidesCommand
        {
            get
            {
                return _applyToSlidesCommand ?? (_applyToSlidesCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        async (officeColorScheme) =>
                        {
                            await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Applying, Controls.Properties.Resources.PleaseBePatient, (controller) =>
                            {
                                // The null check runs before the undo entry is opened, so an empty
                                // selection leaves the undo stack untouched.
                                IEnumerable<Slide> slides = ActiveWindow.Selection.GetSelectedSlideRange()?.Cast<Slide>();
                                if (slides == null) return;
                                UndoHelper.NewUndoEntry(Application);
                                ColorSchemeHelper.ApplyToSlides(slides, officeColorScheme.FilePath);
                            }, $"{officeColorScheme.FilePath}");
                        })
                    );
            }
        }

        public RelayCommand<OfficeColorSchemeModel> DeleteColorSchemeCommand
        {
            get
            {
                return _deleteColorSchemeCommand ?? (_deleteColorSchemeCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        async (officeColorScheme) =>
                        {
                            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () =>
                            {
                                // Asks for confirmation inside the outer dialog; answering
                                // Negative returns before the file is deleted or the list entry
                                // removed.
                                MessageDialogResult result = await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, Controls.Properties.Resources.Error, Plugins.ColorLibrary.Properties.Resources.ColorSchemesManger_ConfirmDelete, MessageDialogStyle.AffirmativeAndNegative);
                                if (result == MessageDialogResult.Negative) return;
                                FileHelper.TryDeleteFile(officeColorScheme.FilePath);
                                // The file is deleted first and the bound collection is then
                                // changed on the UI thread.
                                DispatcherHelper.CheckBeginInvokeOnUI(() => ColorSchemes.Remove(officeColorScheme));
                            }, $"{officeColorScheme.FilePath}", MessageDialogStyle.Affirmative);
                        })
                    );
            }
        }

        public RelayCommand<OfficeColorSchemeModel> OpenFileLocationCommand
        {
            get
            {
                return _openFileLocationCommand ?? (_openFileLocationCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        async (officeColorScheme) =>
                        {
                            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () =>
                            {
                                WindowsExplorerHelper.OpenFilePath(officeColorScheme.FilePath);
                            }, $"{officeColorScheme.FilePath}", MessageDialogStyle.Affirmative);
                        })
                    );
            }
        }

        public RelayCommand<OfficeThemeColor> PickColorCommand
        {
            get
            {
                return _pickColorCommand ?? (_pickColorCommand =
                    new RelayCommand<OfficeThemeColor>(
                        (officeColor) =>
                        {
                            // The picker starts at the swatch's current color.
                            Controls.Controls.ColorPickerDialog colorPicker = new Controls.Controls.ColorPickerDialog(officeColor.Brush.Color);
                            // Both cancel (false) and no result (null) leave the color unchanged.
                            colorPicker.ShowDialog();
                            // Only an accepted dialog (true) replaces the color; the brush is
                            // swapped for a new SolidColorBrush instead of being modified.
                            if (colorPicker.DialogResult != true) return;
                            Color color = colorPicker.SelectedColor;
                            officeColor.Brush = new SolidColorBrush(color);
                        })
                    );
            }
        }
        public RelayCommand<OfficeColorSchemeModel> ResetColorSchemeCommand
        {
            get
            {
                return _resetColorSchemeCommand ?? (_resetColorSchemeCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        (officeColorScheme) =>
                        {
                            // Reset makes a fresh clone of the given scheme, discarding the
                            // editor's unsaved changes, and records that scheme as the new
                            // original.
                            EditColorScheme(officeColorScheme);
                        })
                    );
            }
        }
        public RelayCommand<OfficeColorSchemeModel> SaveColorSchemeCommand
        {
            get
            {
                return _saveColorSchemeCommand ?? (_saveColorSchemeCommand =
                    new RelayCommand<OfficeColorSchemeModel>(
                        async (officeColorScheme) =>
                        {
                            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () =>
                            {
                                // Flags comparing the edited copy with the original choose the
                                // target file; the default is the sanitized name plus .xml in the
                                // user folder.
                                bool isCustomColorScheme = _oldOfficeColorScheme.Location == ColorSchemeLocation.Custom;
                                bool isSameName = _oldOfficeColorScheme.Name == officeColorScheme.Name;
                                string validFileName = FileHelper.ValidateFileName(officeColorScheme.Name);
                                string filePath = Path.Combine(ColorSchemeHelper.UserColorSchemeFolerPath, $"{validFileName}.xml");
                                // An Office scheme saved under its unchanged name gets a random
                                // suffix, for example a built-in scheme named Blue becomes Blue_
                                // followed by a random file name and .xml, so the new file does
                                // not reuse that name.
                                if ((!isCustomColorScheme) && isSameName)
                                {
                                    filePath = Path.Combine(ColorSchemeHelper.UserColorSchemeFolerPath, $"{validFileName}_{Path.GetRandomFileName()}.xml");
                                }
                                // A custom scheme saved under its unchanged name overwrites its
                                // own file, but only when that file is directly in the user
                                // folder; the directory test is a plain string comparison, so any
                                // other location falls back to the default path.
                                if (isCustomColorScheme && isSameName && !string.IsNullOrEmpty(_oldOfficeColorScheme.FilePath) && Path.GetDirectoryName(_oldOfficeColorScheme.FilePath) == ColorSchemeHelper.UserColorSchemeFolerPath)
                                {
                                    filePath = _oldOfficeColorScheme.FilePath;
                                }
                                // Saving also applies the scheme to the active presentation from
                                // the file just written.
                                officeColorScheme.Save(filePath);
                                ColorSchemeHelper.ApplyToPresentation(ActivePresentation, filePath);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // The list receives a clone, keeping the listed item separate
                                    // from the object the editor is bound to.
                                    OfficeColorSchemeModel newColorScheme = officeColorScheme.Clone();
                                    // The original list entry is removed only for a custom scheme
                                    // kept under the same name; a renamed or Office-based save
                                    // leaves the original in place and adds the new one.
                                    if (isCustomColorScheme && isSameName)
                                    {
                                        ColorSchemes?.Remove(_oldOfficeColorScheme);
                                    }
                                    // New and updated schemes are inserted at index 0, so they
                                    // appear first in their group.
                                    ColorSchemes?.Insert(0, newColorScheme);
                                });
                                // Closes the editor once the file is saved and the list update has
                                // been posted.
                                IsEditorOpen = false;
                            }, $"{CurrentOfficeColorScheme.FilePath}", MessageDialogStyle.Affirmative);
                        })
                    );
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Loads the schemes through the shared initializer using the host's Application.
            InitializeBasicViewModel(Application);
        }

        /// <summary>
        /// With load set to false only the folder paths are prepared, so the list can be filled
        /// later.
        /// </summary>
        public void InitializeBasicViewModel(Application application, bool load = true)
        {
            base.InitializeViewModel();
            // Without an application neither folder path can be derived, so the method stops
            // before loading.
            if (Application == null) return;
            customFolderPath = ColorSchemeHelper.UserColorSchemeFolerPath;
            string presentationFolerPath = Path.GetDirectoryName(Application.Path);
            if (presentationFolerPath != null)
            {
                // Application.Version is parsed with the invariant culture and truncated to an
                // integer, so a version of 16.0 gives a folder named 16.0 beside the install
                // folder, for example the parent of Application.Path followed by 16.0 and then
                // Presentation ColorSchemes.
                presentationColorSchemePath = Path.Combine(presentationFolerPath, $"{(int)double.Parse(Application.Version, CultureInfo.InvariantCulture)}.0", "Presentation ColorSchemes");
            }
            if (load)
            {
                LoadColorSchemesAsync();
            }
        }

        /// <summary>
        /// Reloads the whole list inside a progress dialog; as an async void method, any failure is
        /// not returned to the caller.
        /// </summary>
        async void LoadColorSchemesAsync()
        {
            await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Loading, Controls.Properties.Resources.PleaseBePatient, (controller) =>
            {
                // The bound collection is changed on the UI thread; clearing first keeps repeated
                // loads from duplicating entries, and custom schemes are added before Office ones.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ColorSchemes.Clear();
                    LoadColorSchemesFromFolder(customFolderPath, ColorSchemeLocation.Custom);
                    LoadColorSchemesFromFolder(presentationColorSchemePath, ColorSchemeLocation.Office);
                });
            }, "Delaying Other Animation Presets...");
        }
        /// <summary>
        /// A missing or null folder adds nothing.
        /// </summary>
        void LoadColorSchemesFromFolder(string folderPath, ColorSchemeLocation location)
        {
            if (!Directory.Exists(folderPath)) return;
            // Every *.xml file is parsed and tagged with the given location, and all files are
            // read into an array before any is added, so an exception while parsing leaves that
            // folder's schemes out of the list.
            OfficeColorSchemeModel[] colorSchemes = Directory.GetFiles(folderPath, "*.xml").Select(s => OfficeColorSchemeModel.FromXmlFilePath(s, location)).ToArray();
            foreach (OfficeColorSchemeModel colorScheme in colorSchemes)
            {
                ColorSchemes.Add(colorScheme);
            }
        }

        /// <summary>
        /// Opens the editor on a copy of the scheme, whatever its source.
        /// </summary>
        void EditColorScheme(OfficeColorSchemeModel officeColorScheme)
        {
            _oldOfficeColorScheme = officeColorScheme;
            OfficeColorSchemeModel newColorScheme = officeColorScheme.Clone();
            // The copy is always marked Custom, because saving writes it to the user folder
            // regardless of where the original came from.
            newColorScheme.Location = ColorSchemeLocation.Custom;
            CurrentOfficeColorScheme = newColorScheme;
            IsEditorOpen = true;
        }
    }
}
