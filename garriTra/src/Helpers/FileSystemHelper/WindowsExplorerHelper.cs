/*
 * Starts Windows Explorer to show a path. OpenFilePath opens the containing folder with the file
 * selected, and OpenFolderPath opens the folder itself. Paths are quoted, and Process.Start does
 * not wait for Explorer.
 */
using System.Diagnostics;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class WindowsExplorerHelper
    {
        public static void OpenFilePath(string fileName)
        {
            var startInfo = new ProcessStartInfo("explorer")
            {
                Arguments = @"/e, /select, """ + fileName + "\""
            };
            Process.Start(startInfo);
        }

        public static void OpenFolderPath(string folderName)
        {
            var startInfo = new ProcessStartInfo("explorer")
            {
                Arguments = @"/e, """ + folderName + "\""
            };
            Process.Start(startInfo);
        }
    }
}
