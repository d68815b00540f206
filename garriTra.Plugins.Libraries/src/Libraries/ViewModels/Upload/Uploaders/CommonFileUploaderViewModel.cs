/*
 * Base for uploaders whose items are file paths. BeforePreLoad opens a multi-select file dialog
 * limited by the FileFilter that the subclass passes in and requiring existing files. It stores
 * the chosen paths as SelectedItems, which the generic item uploader later turns into uploads.
 * Closing the dialog without OK returns false and leaves SelectedItems untouched.
 */
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using System.Windows.Forms;
using garriTra.Helpers.ApplicationHelper;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    /// <summary>
    /// common viewmodel for file upload
    /// </summary>
    public abstract class CommonFileUploaderViewModel : CommonItemUploaderViewModel<string>
    {
        /// <summary>
        /// file filter
        /// </summary>
        protected string FileFilter { get; }

        /// <inheritdoc />
        protected CommonFileUploaderViewModel(ContentKind kind, string fileFilter, Version minVersion = Version.Ppt2003)
            : base(kind, minVersion)
        {
            FileFilter = fileFilter;
        }

        /// <inheritdoc />
        protected override Task<bool> BeforePreLoad()
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = FileFilter,
                Multiselect = true,
                CheckFileExists = true
            };

            // ShowDialog is modal and blocks the calling thread until the user closes the dialog.
            var dialogResult = fileDialog.ShowDialog();
            if (dialogResult != DialogResult.OK)
            {
                return Task.FromResult(false);
            }

            var selectedFiles = fileDialog.FileNames;
            // The FileNames array is copied into a new list, which replaces any previous
            // selection.
            SelectedItems = selectedFiles.ToList();

            return Task.FromResult(true);
        }
    }
}
