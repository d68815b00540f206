/*
 * Lets the user edit a color scheme taken from the theme of the first selected slide. The user can
 * change single theme colors in a picker dialog, revert to the starting values, and save the
 * result as an XML file that is then applied to the active presentation. InitializeViewModel reads
 * the scheme and hands it to ApplyOfficeColorScheme. That method keeps the original in one field
 * and exposes a deep clone for editing, so edits never reach the original and reset can rebuild
 * from it. Saving compares the edited name against the original, picks a path, writes the file,
 * applies it and closes the dialog.
 */
using System;
using System.Linq;
using System.Windows.Media;
using garriTra.Helpers.CloneHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.OfficeColor;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Theme.Extensions.Controls;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Task = System.Threading.Tasks.Task;
using MvvmCross.ViewModels;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.ViewModels.Editor
{
    public class ColorSchemesEditorViewModel : MetroFuncDialogModel
    {
        private readonly IMvxLog _log;
        /// <summary>
        /// Editable deep clone bound to the view. Every edit and every save works on this object.
        /// </summary>
        private OfficeColorScheme _currentOfficeColorScheme;
        /// <summary>
        /// The scheme as it was last passed to ApplyOfficeColorScheme. It is the baseline for reset
        /// and for the name check on save.
        /// </summary>
        private OfficeColorScheme _officeColorScheme;

        public ColorSchemesEditorViewModel(IMvxLog log)
        {
            Header = Resources.ColorLibrary_EditColorScheme;

            _log = log;
        }


        public OfficeColorScheme CurrentOfficeColorScheme
        {
            get { return _currentOfficeColorScheme; }
            set { SetProperty(ref _currentOfficeColorScheme, value); }
        }


        private IMvxCommand<OfficeThemeColor> _pickColorCommand;

        public IMvxCommand<OfficeThemeColor> PickColorCommand
        {
            get
            {
                return _pickColorCommand ?? (_pickColorCommand =
                           new MvxCommand<OfficeThemeColor>(e =>
                           {
                               // The picker opens on the brush's current color. The brush is
                               // replaced only when DialogResult is exactly true, so a false or
                               // null result leaves the color untouched.
                               var dig = new ColorPickerDialog(e.Brush.Color);
                               dig.ShowDialog();
                               var result = dig.DialogResult;

                               if (result != true)
                               {
                                   return;
                               }

                               var color = dig.SelectedColor;
                               // A new brush is assigned rather than changing the old one's color.
                               e.Brush = new SolidColorBrush(color);
                           }));
            }
        }

        private IMvxCommand _resetColorSchemeCommand;

        public IMvxCommand ResetColorSchemeCommand
        {
            get
            {
                // Re-applying the baseline makes a fresh deep clone, so every edit made since
                // initialization is discarded.
                return _resetColorSchemeCommand ?? (_resetColorSchemeCommand = new MvxCommand(() =>
                {
                    // Reset to the initial values
                    ApplyOfficeColorScheme(_officeColorScheme);
                }));
            }
        }

        private IMvxCommand _saveColorSchemeCommand;

        public IMvxCommand SaveColorSchemeCommand
        {
            get
            {
                return _saveColorSchemeCommand ?? (_saveColorSchemeCommand = new MvxAsyncCommand(async () =>
                {
                    // All steps run inside one Try with this message, so an exception while
                    // writing the file also skips applying the scheme and closing the dialog.
                    await this.Try(async () =>
                    {
                        var currentColorScheme = CurrentOfficeColorScheme;
                        
                        // True when the user kept the original name. For a scheme read from a
                        // slide, that is the new-scheme resource name.
                        var isSameName = _officeColorScheme.Name == currentColorScheme.Name;
                        
                        
                        var colorSchemeName = FileHelper.ValidFileName(currentColorScheme.Name);
                        
                        var colorSchemeFileName = $"{colorSchemeName}.xml";
                        var officeColorSchemeFilePath = System.IO.Path.Combine(ColorSchemeHelper.ColorSchemesUserFolderPath, colorSchemeFileName);
                        
                        
                        // With the name unchanged and Blue.xml already present, the path becomes
                        // Blue-<random>.xml, so the existing file is not overwritten.
                        if (isSameName && System.IO.File.Exists(officeColorSchemeFilePath))
                        {
                            officeColorSchemeFilePath = System.IO.Path.Combine(ColorSchemeHelper.ColorSchemesUserFolderPath, $"{colorSchemeName}-{RandomFileHelper.GetRandomFileNameWithoutExtension()}.xml");
                        }
                       

                        currentColorScheme.SaveToFile(officeColorSchemeFilePath);
                    
                        // ApplyColorScheme
                        ColorSchemeHelper.ApplyToPresentation(ActivePresentation, officeColorSchemeFilePath);

                        
                        // The dialog closes only after both the save and the apply have finished.
                        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
                        
                    }, "fail to save color scheme");
                }));
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            var window = ActiveWindow;
            // Each step tolerates null. With no window, no selected slide or no theme scheme, the
            // editor is left without a scheme.
            var slides = window == null ? null : SlideHelper.GetSelectedSlideRange(window.Selection);
            var slide = slides?.OfType<PowerPoint.Slide>().FirstOrDefault();
            var themeColorScheme = slide?.ThemeColorScheme;
            if (themeColorScheme != null)
            {
                var officeColorScheme = OfficeColorScheme.FromThemeColorScheme(themeColorScheme);
                // Gives the copy the new-scheme name, so on save isSameName holds unless the user
                // renames it.
                officeColorScheme.Name = Resources.ColorLibrary_NewColorScheme;

                ApplyOfficeColorScheme(officeColorScheme);
            }
        }


        private void ApplyOfficeColorScheme(OfficeColorScheme officeColorScheme)
        {
            _officeColorScheme = officeColorScheme;
            // The clone separates the edited scheme from the baseline kept for reset.
            var currentColorScheme = CloneHelper.DeepClone(officeColorScheme);
                            
            CurrentOfficeColorScheme = currentColorScheme;
        }
    }
}
