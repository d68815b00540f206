/*
 * Extension methods for undo handling on a PowerPoint application.
 */
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class UndoHelper
    {
        public static void NewUndoEntry(this PowerPoint.Application application)
        {
            // Compares the numeric value of the cached VersionHelper result, so StartNewUndoEntry
            // runs only for Version members numbered 14 or higher.
            if ((int) application.GetVersion() >= 14)
                application.StartNewUndoEntry();
        }

        public static void ClearUndoEntry(this PowerPoint.Application application)
        {
            application.ActivePresentation.RemoveDocumentInformation(PowerPoint.PpRemoveDocInfoType.ppRDISlideUpdateInformation);
        }

        public static void Undo(this PowerPoint.Application application)
        {
            // Runs the built-in Undo command by its control id, like pressing the Undo button.
            application.CommandBars.ExecuteMso("Undo");
        }
    }
}
