using System.IO;
using System.Threading;

namespace garriTra.Plugins.CompressPresentation.Helpers
{
    public static class FileReleaseHelper
    {
        /// <summary>
        /// Waits, up to about five seconds, until no other handle holds the file, so its size can
        /// be read after PowerPoint or the package writer let go of it.
        /// </summary>
        public static void WaitForFileRelease(string filePath)
        {
            for (var i = 0; i < 50; i++)
            {
                try
                {
                    using (new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                        return;
                }
                catch (IOException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
