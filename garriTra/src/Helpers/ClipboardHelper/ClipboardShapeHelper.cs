/*
 * Moves PowerPoint shapes through the clipboard. TryCopy waits for the clipboard, clears it,
 * copies the shape or range and waits again; the GetClipboardDataObject overloads then read back
 * what was copied, and GetShapeData pulls the shape-format stream out of it. ClipboardShapeManager
 * keeps that data object between Copy and Paste, so that if the first paste fails it can put the
 * stored shape stream back on the clipboard and paste again.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;
using System.Windows.Forms;

namespace garriTra.Helpers.ClipboardHelper
{
    /// <summary>
    /// 剪切板中的图形操作
    /// </summary>
    public static class ClipboardShapeHelper
    {
        #region 当前剪贴板中的图形
        /// <summary>
        /// 剪贴图形到剪贴板
        /// </summary>
        public static void TryCopy(this Shape shape)
        {
            try
            {
                // Waits until the clipboard can be read before clearing it, and again after Copy
                // so the copied data is readable before it is used. Any failure is only logged, so
                // callers cannot tell a failed copy from a good one.
                ClipboardGeneralHelper.ValidClipboard();
                ClipboardGeneralHelper.ClearClipboard();
                shape.Copy();
                ClipboardGeneralHelper.ValidClipboard();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "ClipboardShape: TryCopy");
            }
        }

        /// <summary>
        /// 剪贴图形到剪贴板
        /// </summary>
        public static void TryCopy(this ShapeRange shapeRange)
        {
            try
            {
                ClipboardGeneralHelper.ValidClipboard();
                ClipboardGeneralHelper.ClearClipboard();
                shapeRange.Copy();
                ClipboardGeneralHelper.ValidClipboard();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "ClipboardShape: TryCopy");
            }
        }

        /// <summary>
        /// 从剪贴板粘贴图形
        /// </summary>
        public static ShapeRange TryPaste(this Shapes shapes)
        {
            var shapeRange = shapes.Paste();
            // The pasted range is made visible, so shapes that were hidden when copied come in
            // shown.
            shapeRange.Visible = MsoTriState.msoTrue;
            return shapeRange;
        }

        /// <summary>
        /// 剪贴图形到剪贴板
        /// </summary>
        public static IDataObject GetClipboardDataObject(this Shape shape)
        {
            // Because TryCopy swallows errors, the returned object reflects the clipboard after a
            // possibly failed copy and may be null.
            shape.TryCopy();
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// 剪贴图形到剪贴板
        /// </summary>
        public static IDataObject GetClipboardDataObject(this ShapeRange shapeRange)
        {
            shapeRange.TryCopy();
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// 从剪贴板取出图形
        /// </summary>
        public static MemoryStream GetShapeData(this IDataObject dataObject)
        {
            try
            {
                // Null when the data object is null, lacks the shape format, holds data of another
                // type, or reading throws.
                return dataObject.GetClipboardData(ClipboardGeneralHelper.ShapeDataFormat) as MemoryStream;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// 剪贴图形到数据对象
    /// </summary>
    public class ClipboardShapeManager : IDisposable
    {
        /// <summary>
        /// Set by Copy and read only by Paste's fallback; Dispose just drops the reference.
        /// </summary>
        private IDataObject _dataObject;

        public void Dispose()
        {
            _dataObject = null;
        }

        /// <summary>
        /// 获取剪贴板中的数据对象
        /// </summary>
        /// <param name="shape">图形对象</param>
        public void Copy(Shape shape)
        {
            shape.TryCopy();
            _dataObject = ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// 将数据对象中的图形数据写入指定幻灯片图形集合
        /// </summary>
        /// <param name="shapes">图形集合对象</param>
        public ShapeRange Paste(Shapes shapes)
        {
            try
            {
                // Copy must have run first, since the fallback reads the stored data object.
                return shapes.TryPaste();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex,"ClipboardShapeManage: Paste");
                // The shape stream of the stored data object is written back under the shape format,
                // then the paste is retried once. A second failure propagates to the caller.
                ClipboardGeneralHelper.SetClipboardData(ClipboardGeneralHelper.ShapeDataFormat, _dataObject.GetShapeData());
                return shapes.TryPaste();
            }
        }
    }
}
