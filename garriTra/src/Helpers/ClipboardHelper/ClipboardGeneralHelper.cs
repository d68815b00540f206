using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace garriTra.Helpers.ClipboardHelper
{
    /// <summary>
    /// 剪切板操作
    /// </summary>
    public static class ClipboardGeneralHelper
    {
        /// <summary>
        /// 标记图形的数据
        /// </summary>
        public const string ShapeDataFormat = "Art::GVML ClipFormat";
        /// <summary>
        /// 标记幻灯片的数据
        /// </summary>
        public const string SlideDataFormat = "PowerPoint 14.0 Slides Package";
        /// <summary>
        /// 标记图片的数据
        /// </summary>
        public const string BitmapDataFormat = "Bitmap";

        /// <summary>
        /// 获取剪贴板中的数据对象
        /// </summary>
        /// <returns></returns>
        public static IDataObject GetClipboardDataObject()
        {
            // This calls a non-public overload through reflection with 10 retries and a 100 ms
            // delay. If the overload is not found, the result is null and is not an exception.
            var dataObject = typeof(Clipboard)
                .GetMethod("GetDataObject", BindingFlags.Static | BindingFlags.NonPublic)
                ?.Invoke(null, new object[] { 10, 100 })
                as IDataObject;
            return dataObject;
        }

        /// <summary>
        /// 从数据对象获取剪贴板中的指定格式的数据
        /// </summary>
        /// <param name="dataObject">数据对象</param>
        /// <param name="format">数据格式</param>
        /// <returns></returns>
        public static object GetClipboardData(this IDataObject dataObject, string format)
        {
            // A missing data object or an absent format gives null, so callers can test for null
            // instead of catching.
            if (dataObject == null || !dataObject.GetDataPresent(format))
            {
                return null;
            }

            return dataObject.GetData(format);
        }

        /// <summary>
        /// 将数据对象发送到剪贴板
        /// </summary>
        /// <param name="dataObject">数据对象</param>
        public static void SetClipboardDataObject(this IDataObject dataObject)
        {
            // The clipboard is cleared before the set, so formats from the earlier contents do not
            // stay beside the new data.
            ClearClipboard();
            // The true argument keeps the data after the process exits, and a busy clipboard is
            // retried 10 times, 100 ms apart.
            Clipboard.SetDataObject(dataObject, true, 10, 100);
            ValidClipboard();
        }

        /// <summary>
        /// 将数据发送到剪贴板并设置数据格式
        /// </summary>
        /// <param name="format">数据格式</param>
        /// <param name="data">数据</param>
        public static void SetClipboardData(string format, object data)
        {
            SetClipboardDataObject(new DataObject(format, data));
        }

        /// <summary>
        /// 验证数据是否可用
        /// </summary>
        public static void ValidClipboard()
        {
            // This retries a read up to 10 times, 100 ms apart, and then gives up. Every exception is
            // swallowed, so a clipboard that stays locked only delays this thread.
            for (int attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    GetClipboardDataObject();
                    break;
                }
                catch { System.Threading.Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// 清除数据对象的所有数据
        /// </summary>
        public static void ClearClipboard()
        {
            try
            {
                Clipboard.Clear();
            }
            catch
            {
                // On the second try, the clipboard is read once and then the clear is attempted
                // again. A second failure is only logged.
                try
                {
                    GetClipboardDataObject(); Clipboard.Clear();
                }
                catch(Exception ex)
                {
                    Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Clipboard: The data is not available at this time, please try again.");
                }
            }
        }
    }
}
