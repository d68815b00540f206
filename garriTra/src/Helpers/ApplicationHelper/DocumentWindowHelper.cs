/*
 * Wraps access to PowerPoint's active document window so that failures never reach the caller:
 * reading it yields null on any exception, and activating it logs the exception instead.
 */
using System;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    /// <summary>
    /// 活动窗口的扩展方法
    /// </summary>
    public static class DocumentWindowHelper
    {
        /// <summary>
        /// 尝试获取活动窗口
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static DocumentWindow TryGetActiveWindow(this Application application)
        {
            try
            {
                // Any exception while reading ActiveWindow becomes null with nothing logged, so
                // callers must check for null.
                return application.ActiveWindow;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 尝试激活活动窗口
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static void TryActiveWindow(this Application application)
        {
            try
            {
                application.ActiveWindow.Activate();
            }
            catch (Exception ex)
            {
                // Logged through the logger resolved from the MvvmCross container and not
                // rethrown, so the caller cannot tell that activation failed.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex,"DocumentWindowHelper: TryActiveWindow");
            }
        }
    }
}
