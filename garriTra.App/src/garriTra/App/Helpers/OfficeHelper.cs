/*
 * Opens a file or document with the program the Windows shell associates with it, through shell
 * execute.
 */
using System.Diagnostics;

namespace garriTra.App.Helpers
{
    public static class OfficeHelper
    {
        public static void OpenOfficeFile(string path)
        {
            var process = new ProcessStartInfo(path)
            {
                UseShellExecute = true,
            };
            Process.Start(process);
        }
    }
}
