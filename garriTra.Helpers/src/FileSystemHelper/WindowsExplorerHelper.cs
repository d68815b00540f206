/*
 * Opens Windows Explorer on a folder, or on a file's folder with that file selected.
 */
using System.Diagnostics;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class WindowsExplorerHelper
    {
        public static void OpenFilePath(string fileName)
        {
            // The path is wrapped in quotes so paths containing spaces reach Explorer as one
            // argument.
            Process.Start(new ProcessStartInfo("explorer.exe") { Arguments = "/e,/select,\"" + fileName + "\"" });
        }

        public static void OpenFolderPath(string folderName)
        {
            Process.Start(new ProcessStartInfo("explorer.exe") { Arguments = "\"" + folderName + "\"" });
        }
    }
}
