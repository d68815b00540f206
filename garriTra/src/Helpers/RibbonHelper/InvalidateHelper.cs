/*
 * Extension methods that refresh a whole Ribbon or one of its controls. Both take one shared lock,
 * so their calls run one at a time. On failure they log the exception instead of throwing it.
 */
using System;
using garriTra.Helpers.ComHelper;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace garriTra.Helpers.RibbonHelper;

public static class InvalidateHelper {
    static InvalidateHelper() {
        InvalidateLock = new object();
    }

    /// <summary>
    /// Both invalidate methods share this lock, so a full refresh and a single-control refresh
    /// never overlap.
    /// </summary>
    private static readonly object InvalidateLock;

    public static void TryInvalidate(this AddinExpress.MSO.IRibbonUI ribbon) {
        lock (InvalidateLock) {
            try {
                // A null ribbon is skipped without logging anything.
                ribbon?.Invalidate();
            }
            catch (Exception ex) {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "刷新Ribbon时发生错误");
            }
        }
    }

    public static void TryInvalidateControl(this AddinExpress.MSO.IRibbonUI ribbon, string controlId) {
        lock (InvalidateLock) {
            try {
                ribbon?.InvalidateControl(controlId);
            }
            catch (Exception ex) {
                Mvx.IoCProvider.Resolve<ILogger>()
                    .LogError(ex, "刷新Ribbon控件{controlId}时发生错误", controlId);
            }
        }
    }
}
