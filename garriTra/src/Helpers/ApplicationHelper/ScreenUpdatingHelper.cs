using System;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.PInvoke;

namespace garriTra.Helpers.ApplicationHelper;

/// <summary>
/// Stops and restarts the redraw of, or the input to, PowerPoint's window around work of many
/// steps; Windows locks the redraw of one window at a time.
/// </summary>
public static class ScreenUpdatingHelper
{
    public static void DisableScreenUpdating(this Application application)
    {
        User32.LockWindowUpdate(application.GetDirectHWnd());
    }

    public static void EnableScreenUpdating(this Application application)
    {
        User32.LockWindowUpdate(IntPtr.Zero);
    }

    /// <summary>
    /// False keeps the mouse and keyboard out of PowerPoint's window until it is called with true.
    /// </summary>
    public static void Interactive(this Application application, bool interactive)
    {
        User32.EnableWindow(application.GetDirectHWnd(), interactive);
    }
}
