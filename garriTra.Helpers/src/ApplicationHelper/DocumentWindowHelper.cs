/*
 * Wraps access to PowerPoint's active window so failures do not reach the caller: reading the
 * window yields null on any exception, and activating it only logs the error.
 */
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;

using System;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class DocumentWindowHelper
    {
        public static DocumentWindow TryGetActiveWindow(this Application application)
        {
            try
            {
                return application.ActiveWindow;
            }
            catch (Exception)
            {
                // ignored.
            }

            return null;
        }

        /// <summary>
        /// Throws nothing; when ActiveWindow cannot be read or activated, the exception is only
        /// logged.
        /// </summary>
        public static void TryActiveWindow(this Application application)
        {
            try
            {
                application.ActiveWindow.Activate();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, "fail to active window");
            }
        }
    }
}
