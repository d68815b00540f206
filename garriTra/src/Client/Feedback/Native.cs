/*
 * Exposes two feedback helpers to COM callers: one downloads diagnosis data and the other captures
 * every screen. Each result is turned into a base64 data URI string. Both methods pass their
 * config and work to NativeHelper.Try, which receives the async work to run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Screen = System.Windows.Forms.Screen;

namespace garriTra.Client.Feedback;

[ComVisible(true)]
[Native("Feedback")]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class Native : INative
{
    public object GetDiagnosis(INative.Message config)
    {
        return NativeHelper.Try<object>(config, async () => await Task.Run<object>(async () =>
        {
            try
            {
                // If the download throws, the catch below returns null, so the caller gets null
                // instead of an error.
                var data = await DiagnosisTool.DownloadAsync();
                return $"data:application/octet-stream;base64,{Convert.ToBase64String(data)}";
            }
            catch
            {
                return null;
            }
        }));
    }

    public object GetScreenshots(INative.Message config)
    {
        // Gives one data URI per display, in the order Screen.AllScreens lists them.
        return NativeHelper.Try<object>(config,
            async () => new ResultBox<string[]>(Screen.AllScreens.Select(a => CaptureScreen(a)).ToArray()));
    }

    internal static string CaptureScreen(Screen screen)
    {
        var bounds = screen.Bounds;
        using (var bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb))
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Reads from the screen's desktop coordinates into the bitmap's top-left corner,
                // so a screen to the left of the primary one, for example at X = -1920, still
                // fills the bitmap from 0,0.
                graphics.CopyFromScreen(bounds.X, bounds.Y, 0, 0, bounds.Size, CopyPixelOperation.SourceCopy);
            }

            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                // Takes the PNG bytes after Save has written the whole image to the stream.
                return $"data:image/png;base64,{Convert.ToBase64String(ms.ToArray())}";
            }
        }
    }
}
