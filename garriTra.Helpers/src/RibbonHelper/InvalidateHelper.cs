/*
 * Extension wrappers that ask a ribbon to refresh, either wholly or for one control. Both calls
 * share one lock, so the two never run at the same time on different threads. A null ribbon does
 * nothing, and any exception is logged through IMvxLog resolved from the MvvmCross IoC container
 * rather than rethrown.
 */
using System;

using AddinExpress.MSO;

using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.RibbonHelper
{
    public static class InvalidateHelper
    {
        private static readonly object _invalidateLocker = new object();

        public static void TryInvalidate(this IRibbonUI ribbon)
        {
            lock (_invalidateLocker)
            {
                try
                {
                    ribbon?.Invalidate();
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to invalidate ribbon");
                }
            }
        }

        public static void TryInvalidateControl(this IRibbonUI ribbon, string controlId)
        {
            lock (_invalidateLocker)
            {
                try
                {
                    ribbon?.InvalidateControl(controlId);
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, $"fail to invalidate control {controlId}");
                }
            }
        }
    }
}
