/*
 * View model for a dialog that edits the theme color scheme of the first selected PowerPoint slide
 * and saves it as a .thmx file. Initialization reads the slide's scheme, names it "Custom" and
 * loads it, keeping the loaded object as an undo snapshot while the view binds to a JSON-cloned
 * copy. Picking colors changes that copy, reset reloads the snapshot, and save writes the copy,
 * publishes it to messenger subscribers and closes the dialog.
 */
using garriTra.Models.OfficeColor;
using garriTra.Themes.Extensions.Controls;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using garriTra.Themes.Extensions.Helpers;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.IO;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class ColorSchemeEditorViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Edited copy bound to the view; null until a scheme is loaded.
        /// </summary>
        private OfficeColorScheme _currentOfficeColorScheme = null;
        /// <summary>
        /// Scheme as loaded, not edited here; reset and the same-name check in save both use it.
        /// </summary>
        private OfficeColorScheme _undoSaveOfficeColorScheme = null;

        public OfficeColorScheme CurrentOfficeColorScheme
        {
            get => _currentOfficeColorScheme;
            set => SetProperty(ref _currentOfficeColorScheme, value);
        }

        private IMvxCommand<OfficeThemeColor> _pickColorCommand;
        public IMvxCommand<OfficeThemeColor> PickColorCommand => _pickColorCommand ?? (_pickColorCommand = new MvxCommand<OfficeThemeColor>(PickColor));

        private IMvxCommand _resetColorSchemeCommand;
        public IMvxCommand ResetColorSchemeCommand => _resetColorSchemeCommand ?? (_resetColorSchemeCommand 
            = new MvxCommand(ResetColorScheme));

        private IMvxCommand _saveColorSchemeCommand;
        public IMvxCommand SaveColorSchemeCommand => _saveColorSchemeCommand ?? (_saveColorSchemeCommand
            = new MvxAsyncCommand(SaveColorScheme));

        public ColorSchemeEditorViewModel()
        {
            Title = "Color Scheme Editor";
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Each step is null-conditional, so with no window, selection or slide the method
            // returns before loading and CurrentOfficeColorScheme stays null.
            var docWindow = Application?.ActiveWindow;
            var slideRange = docWindow?.Selection.SlideRange;
            var slide = slideRange?.OfType<Microsoft.Office.Interop.PowerPoint.Slide>().FirstOrDefault();
            var themeColorScheme = slide?.ThemeColorScheme;
            if (themeColorScheme == null) return;
            var note = OfficeColorScheme.From(themeColorScheme);
            // Set before loading so the snapshot carries the same name, and save treats an
            // unrenamed scheme as the existing one.
            note.Name = "Custom";
            LoadColorScheme(note);
        }

        private void ResetColorScheme()
        {
            // Goes back through LoadColorScheme, which hands the view a fresh clone, so edits
            // after a reset still leave the snapshot untouched.
            LoadColorScheme(_undoSaveOfficeColorScheme);
        }

        private async Task SaveColorScheme()
        {
            await this.Try(_ => SaveSchemeFiles(), "Saving");
        }

        private void PickColor(OfficeThemeColor a)
        {
            var colorPickerDialog = new ColorPickerDialog(a.Color.Color);
            colorPickerDialog.ShowInTaskbar = true;
            // Cancelling or closing the dialog leaves the brush as it was.
            if (colorPickerDialog.ShowDialog() != true) return;
            var color = colorPickerDialog.SelectedColor;
            a.Brush = new SolidColorBrush(color);
        }

        private void LoadColorScheme(OfficeColorScheme a)
        {
            _undoSaveOfficeColorScheme = a;
            // Serializing and deserializing with Json.NET builds a separate object graph, so edits
            // to CurrentOfficeColorScheme do not reach the snapshot stored above.
            var source = Newtonsoft.Json.JsonConvert.DeserializeObject<OfficeColorScheme>(Newtonsoft.Json.JsonConvert.SerializeObject(a));
            this.CurrentOfficeColorScheme = source;
        }

        private async Task SaveSchemeFiles()
        {
            var folder = ColorSchemeHelper.ThemeColorsFolder;
            var current = _currentOfficeColorScheme;
            var isSameName = (_undoSaveOfficeColorScheme?.Name == current?.Name);
            if (current != null)
            {
                var fileName = current.Name;
                var pp = Path.Combine(folder, fileName + ".thmx");
                // With the name unchanged and Custom.thmx already in the folder, the scheme is
                // written to Custom_copy.thmx instead; a renamed scheme goes to its own name's
                // path.
                if (isSameName && File.Exists(pp))
                {
                    pp = Path.Combine(folder, fileName + "_" + "copy" + ".thmx");
                }
                ColorSchemeHelper.AddThemeColorsToDefaultLocation(current, pp);
                // Listeners receive the saved scheme.
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(this, new ColorSchemeSavedMessage(this, current));
            }
            // Runs even when no scheme was loaded, so saving then just closes the dialog.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
        }
    }
}
