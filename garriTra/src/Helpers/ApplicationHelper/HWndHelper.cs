/*
 * Resolves a PowerPoint window handle as an IntPtr through a chain of fallbacks. A document or
 * slide show window's own handle is tried first, then the application's active window, then the
 * application's main window handle.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper;

public static class HWndHelper
{
    #region HWND

    public static IntPtr GetDirectHWnd(this Application application)
    {
        return new IntPtr(application.HWND);
    }

    public static IntPtr TryGetHWnd(this Application application)
    {
        try
        {
            return new IntPtr(application.ActiveWindow.HWND);
        }
        catch (Exception)
        {
            // Used when there is no active window. Errors from this direct read are not caught.
            return application.GetDirectHWnd();
        }
    }

    public static IntPtr TryGetHWnd(this DocumentWindow window)
    {
        try
        {
            return new IntPtr(window.HWND);
        }
        catch (Exception)
        {
            // The fallback goes through the application, so the handle may belong to a different
            // window than the one passed in.
            return window.Application.TryGetHWnd();
        }
    }

    public static IntPtr TryGetHWnd(this SlideShowWindow window)
    {
        try
        {
            return new IntPtr(window.HWND);
        }
        catch (Exception)
        {
            return window.Application.TryGetHWnd();
        }
    }

    #endregion
}
