/*
 * Opens a file as a new untitled PowerPoint presentation and sets its first window's zoom to 100.
 * It then tags the presentation and each slide under tagKey and clears the undo entry. Any
 * exception is logged through the MvvmCross logger and is not rethrown.
 */
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using MvvmCross;
using MvvmCross.Logging;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class PresentationFileHelper
    {
        public static void HandlePresentationFile(this Application application,
                                                  string filePath,
                                                  string id,
                                                  string tagKey)
        {
            try
            {
                var presentationSource = application.TryNewUntitledPresentation(filePath);
                // On a null result the method returns without tagging or logging anything.
                if (presentationSource == null)
                    return;
                presentationSource.Windows[1].View.Zoom = 100;
                presentationSource.Tags.Add(tagKey, id);
                // SetSlideTag appends, so each slide gains the fixed value plus a semicolon after
                // whatever it already holds under tagKey.
                foreach (Slide slide in presentationSource.Slides)
                    slide.SetSlideTag(tagKey, "https://www.vendor.example");
                application.ClearUndoEntry();
            }
            catch (System.Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to handle presentation file:" + filePath + " ");
            }
        }
    }
}
