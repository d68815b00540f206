/*
 * Extension methods for PowerPoint's undo history: opening a new undo entry, removing slide update
 * information from the active presentation, and running the built-in Undo command by its control
 * id.
 */
using Microsoft.Office.Interop.PowerPoint;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class UndoHelper
    {
        public static void NewUndoEntry(this PowerPointApplication application)
        {
            // The cached Version enum is cast to int and compared with 14; any lower value skips
            // the call.
            if ((int)application.GetVersion() >= 14)
            {
                application.StartNewUndoEntry();
            }
        }

        public static void ClearUndoEntry(this PowerPointApplication application)
        {
            application.ActivePresentation.RemoveDocumentInformation(PpRemoveDocInfoType.ppRDISlideUpdateInformation);
        }

        public static void Undo(this PowerPointApplication application)
        {
            // 执行撤销
            application.CommandBars.ExecuteMso("Undo");
        }
    }
}
