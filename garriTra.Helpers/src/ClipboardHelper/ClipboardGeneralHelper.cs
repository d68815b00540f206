/*
 * Wraps the WinForms clipboard with retries and message pumping so reads and writes survive the
 * clipboard being briefly held elsewhere. Writers clear the clipboard first, store a data object,
 * then poll until it can be reopened. Readers fetch the whole data object once and then pull
 * single formats from it with a null-tolerant extension. The format names here are the keys the
 * slide helper uses to find copied slides, shapes and bitmaps.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ClipboardGeneralHelper
    {
        public const string ShapeDataFormat = "Art::GVML ClipFormat"; //COM形状格式
        public const string SlideDataFormat = "PowerPoint 14.0 Slides Package";
        public const string BitmapDataFormat = "Bitmap";
        public const int RetryTimes = 10;
        public const int RetryDelay = 100;
        public static IDataObject GetClipboardDataObject()
        {
            try
            {
                // Looks up the framework's non-public static GetDataObject by reflection and
                // passes RetryTimes and RetryDelay as its two arguments. If no such method exists,
                // the null-conditional call makes the result null rather than throwing.
                var dataObject =
                    typeof(Clipboard)
                        .GetMethod("GetDataObject", BindingFlags.Static | BindingFlags.NonPublic)?
                        .Invoke(null, new object[] { RetryTimes, RetryDelay }) as IDataObject;
                // Messages are pumped both before returning and in finally, so the UI thread keeps
                // processing even when the call throws.
                Application.DoEvents();
                return dataObject;
            }
            finally
            {
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Returns null both for a null data object and for a missing format, so callers cannot
        /// tell those two cases apart.
        /// </summary>
        public static object GetClipboardData(this IDataObject dataObject, string format)
        {
            return dataObject == null || !dataObject.GetDataPresent(format)
                ? null
                : dataObject.GetData(format);
        }

        /// <summary>
        /// The clipboard is cleared first, and the final check waits until it can be read again
        /// before callers continue.
        /// </summary>
        public static void SetClipboardDataObject(this IDataObject dataObject)
        {
            ClearClipboard();
            Clipboard.SetDataObject(dataObject, true, RetryTimes, RetryDelay);
            ValidClipboard();
        }

        public static void SetClipboardData(string format, object data)
        {
            SetClipboardDataObject(new DataObject(format, data));
        }

        public static void ValidClipboard()
        {
            // Tries up to 10 times, 100 ms apart, until the clipboard can be opened, so a
            // clipboard held by another process only delays this thread.
            for (int attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Clipboard.GetDataObject();
                }
                catch
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    continue;
                }

                break;
            }
        }
        /// <summary>
        /// Makes one immediate retry after pumping messages; a second failure is logged and
        /// swallowed, so callers never see an exception.
        /// </summary>
        public static void ClearClipboard()
        {
            try
            {
                Clipboard.Clear();
            }
            catch
            {
                try
                {
                    Application.DoEvents();
                    Clipboard.Clear();
                }
                catch (Exception ex)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to clear clipboard");
                }
            }
        }
    }
}
