using System;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.PInvoke;

namespace garriTra.Helpers.ApplicationHelper;

/// <summary>
/// Stops and restarts the redraw of PowerPoint's window around work of many steps; Windows
/// locks one window at a time.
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
}
