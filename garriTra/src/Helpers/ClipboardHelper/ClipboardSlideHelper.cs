/*
 * Moves slides through the clipboard and exports one as a file. A slide is copied the same way as
 * a shape, its data object is read back, and the slide-package stream is taken from it.
 * CopyAndExport treats that stream as a zip package, rewrites the text of its _rels/.rels entry
 * and writes the result to a file.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace garriTra.Helpers.ClipboardHelper
{
    /// <summary>
    /// 剪贴板中的幻灯片操作
    /// </summary>
    public static class ClipboardSlideHelper
    {
        #region 当前剪贴板中的幻灯片
        /// <summary>
        /// 剪贴幻灯片到剪贴板
        /// </summary>
        public static void TryCopy(this Slide slide)
        {
            try
            {
                ClipboardGeneralHelper.ValidClipboard();
                ClipboardGeneralHelper.ClearClipboard();
                slide.Copy();
                ClipboardGeneralHelper.ValidClipboard();
            }
            catch(Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "ClipboardSlideHelper: TryCopy");
            }
        }

        /// <summary>
        /// 指定幻灯片到剪贴板
        /// </summary>
        public static IDataObject GetClipboardDataObject(this Slide slide)
        {
            // TryCopy swallows and logs errors, so this returns whatever the clipboard holds
            // afterwards.
            slide.TryCopy();
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// 从剪贴板取出幻灯片
        /// </summary>
        public static MemoryStream GetSlideData(this IDataObject dataObject)
        {
            try
            {
                return dataObject.GetClipboardData(ClipboardGeneralHelper.SlideDataFormat) as MemoryStream;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 将数据发送到剪贴板并设置幻灯片格式
        /// </summary>
        /// <param name="memoryStream">内存流</param>
        public static void SetSlideDataToClipboard(MemoryStream memoryStream)
        {
            // Goes through SetClipboardDataObject, which clears the clipboard first and then waits
            // until it is readable again.
            ClipboardGeneralHelper.SetClipboardData(ClipboardGeneralHelper.SlideDataFormat, memoryStream);
        }
        #endregion

        /// <summary>
        /// 导出幻灯片到指定文件
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="filePath"></param>
        public static void CopyAndExport(this Slide slide, String filePath)
        {
            var dataObject = slide.GetClipboardDataObject();
            var slidedata = dataObject?.GetSlideData();
            // The package is copied into a growable stream so the zip can be opened for update;
            // leaveOpen true keeps this stream usable after the archive is disposed.
            using (var bitrels = new MemoryStream())
            {
                if (slidedata!=null)
                {
                    slidedata.CopyTo(bitrels);
                }
                using (var zip = new ZipArchive(bitrels, ZipArchiveMode.Update,true))
                {
                    var rels = zip.GetEntry("_rels/.rels");
                    using (var reader = new StreamReader(rels.Open()))
                    {
                        // Replaces each occurrence of one fixed text in the relationships part
                        // with another. The entry is then deleted and recreated with the new text,
                        // because the content is rewritten whole.
                        var rs = reader.ReadToEnd().Replace("RELS_SEARCH_TEXT", "RELS_REPLACEMENT_TEXT");
                        reader.Close();
                        rels.Delete();
                        using (var pre = new StreamWriter(zip.CreateEntry("_rels/.rels").Open()))
                        {
                            pre.Write(rs);
                            pre.Close();
                            // Disposing the archive writes its entries and directory into the
                            // stream; only after that does ToArray hold a complete package for the
                            // file.
                            zip.Dispose();
                            File.WriteAllBytes(filePath, bitrels.ToArray());
                        }
                    }
                }
            }
        }
    }
}
