/*
 * Moves PowerPoint shapes through the system clipboard. The copy helpers clear the clipboard
 * before copying, the paste helpers select what was pasted, and GetShapeData pulls the Art::GVML
 * ClipFormat stream from a data object. ClipboardShapeManager keeps the data object captured at
 * Copy, so that if a later Paste throws it can put that shape stream back on the clipboard and
 * paste once more.
 */
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;

using System;
using System.IO;

using IDataObject = System.Windows.Forms.IDataObject;
using Version = garriTra.Helpers.ApplicationHelper.Version;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ClipboardShapeHelper
    {
        public static void TryCopy(this Shape shape)
        {
            try
            {
                // The clipboard is cleared first so the data object read afterwards holds only
                // this shape's data. Copy failures are logged at Fatal level and swallowed, so a
                // caller reading the clipboard next may get older or empty content.
                ClipboardGeneralHelper.ValidClipboard();
                ClipboardGeneralHelper.ClearClipboard();
                shape.Copy();
                ClipboardGeneralHelper.ValidClipboard();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Fatal(ex, "fail to copy shape");
            }
        }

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
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Fatal(ex, "fail to copy shape");
            }
        }

        public static ShapeRange TryPaste(this Shapes shapes)
        {
            var app = shapes.Application as Application;
            var activeWindow = shapes.ParentOf<Presentation>().GetActiveWindow();

            // If Application is not the interop Application type, app is null and the normal Paste
            // path runs. For PowerPointWps, PasteSpecial with ppPasteShape is used and the result
            // is read from the active window's selection, which is null when there is no active
            // window.
            if (app?.GetVersion() == Version.PowerPointWps)
            {
                shapes.PasteSpecial(PpPasteDataType.ppPasteShape)
                    .TrySelect(true);
                return activeWindow?.Selection.ShapeRange;
            }

            var result = shapes.Paste();
            result.TrySelect(true);
            return result;
        }

        public static IDataObject GetClipboardDataObject(this Shape shape)
        {
            shape.TryCopy();
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        public static IDataObject GetClipboardDataObject(this ShapeRange shapeRange)
        {
            shapeRange.TryCopy();
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        public static MemoryStream GetShapeData(this IDataObject dataObject)
        {
            try
            {
                // Any exception, or a result that is not a MemoryStream, gives null.
                return ClipboardGeneralHelper.GetClipboardData(dataObject, "Art::GVML ClipFormat") as MemoryStream;
            }
            catch (Exception) { }
            return null;
        }
    }

    public class ClipboardShapeManager : IDisposable
    {
        IDataObject clipboardObject;

        public void Dispose()
        {
            clipboardObject = null;
        }

        public void Copy(Shape shape)
        {
            shape.TryCopy();
            clipboardObject = ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// Copy must have been called first, because the retry restores the shape stream saved
        /// then. A failure of the second paste propagates to the caller.
        /// </summary>
        public ShapeRange Paste(Shapes shapes)
        {
            try
            {
                // 尝试直接粘贴，如果粘贴失败，则还是用备份剪贴板覆盖的方式，再粘贴一次
                return shapes.TryPaste();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, "fail to paste shape");
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", clipboardObject.GetShapeData());
                return shapes.TryPaste();
            }
        }
    }
}
