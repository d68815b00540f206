/*
 * Shows a folder browser that starts at the given path and returns the chosen path, or null unless
 * the dialog ends with OK.
 */
using System.Windows.Forms;

namespace garriTra.Helpers.FolderHelper
{
    public static class FolderDialogHelper
    {
        public static string SelectFolder(string folder)
        {
            var fbd = new FolderBrowserDialog
            {
                SelectedPath = folder
            };

            return fbd.ShowDialog() == DialogResult.OK
                ? fbd.SelectedPath
                : null;
        }
    }
}
