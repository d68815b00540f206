/*
 * Shows a WinForms open-file dialog for one or several files and returns the chosen path or paths.
 */
using System.Windows.Forms;

namespace garriTra.Helpers.FileSystemHelper
{
    public class FileDialogHelper
    {
        public static string SelectFile(string filter = "")
        {
            var openFileDialog = new OpenFileDialog() { Filter = filter };

            // Cancel gives null; an empty filter applies no file-type restriction.
            return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : null;
        }

        public static string[] SelectFiles(string filter = "")
        {
            var openFileDialog = new OpenFileDialog() { Filter = filter, Multiselect = true };

            return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileNames : null;
        }
    }
}
