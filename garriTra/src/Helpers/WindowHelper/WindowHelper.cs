using System;
using System.Windows;
using System.Windows.Interop;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using Vanara.PInvoke;
using HWND = Vanara.PInvoke.HWND;

namespace garriTra.Helpers.WindowHelper;

public static class WindowHelper
{
    /// <summary>
    /// Equal to int.MinValue, a position far off every screen so the window can exist without being
    /// seen.
    /// </summary>
    public const double HiddenWindowTop = -2147483648;
    public const double HiddenWindowLeft = -2147483648;

    /// <summary>
    /// Sets the owner window for the provided WPF window.
    /// </summary>
    /// <param name="window">The WPF window for which the owner window is set.</param>
    /// <param name="hWnd">The handle of the window to set as the owner. If not provided, it will resolve to the root window of the host application.</param>
    public static void SetWindowOwner(this Window window, IntPtr? hWnd = null)
    {
        if (window == null)
        {
            return;
        }

        // An owner set on a window that is already shown is not applied here, so a visible window
        // gets a zero owner instead.
        if (window.IsVisible)
        {
            hWnd = IntPtr.Zero;
        }
        else if (Mvx.IoCProvider.TryResolve(out IAddin? addin))
        {
            // A null or zero handle falls back to the root ancestor of the host window, so dialogs
            // attach to the top-level frame.
            if (hWnd == null || hWnd == IntPtr.Zero)
            {
                HWND ahWnd = User32.GetAncestor((IntPtr)addin.App.HWND, User32.GetAncestorFlag.GA_ROOT);
                hWnd = (IntPtr)ahWnd;
            }
        }

        // Setting Owner through the helper is the whole effect; the helper itself is not kept.
        WindowInteropHelper helper = new(window)
        {
            Owner = hWnd ?? IntPtr.Zero,
        };
    }

    /// <summary>
    /// Retrieves the window handle for the specified WPF window.
    /// </summary>
    /// <param name="window">The WPF window for which to retrieve the handle.</param>
    /// <returns>The window handle of the specified WPF window. If the window is null, returns <see cref="IntPtr.Zero"/>.</returns>
    public static IntPtr GetWindowHandle(this Window window)
    {
        if (window == null)
        {
            return IntPtr.Zero;
        }

        WindowInteropHelper helper = new(window);
        return helper.Handle;
    }

    /// <summary>
    /// Centers the provided WPF window.
    /// </summary>
    /// <param name="window">The WPF window to be centered.</param>
    public static void CenterWindow(this Window window, Microsoft.Office.Interop.PowerPoint.Application application, bool modal)
    {
        // With no document window open or no width set yet there is nothing to center against, so
        // the startup location is left unchanged.
        if (application.Windows.Count == 0 || (int)window.Width == 0)
        {
            return;
        }

        DocumentWindow? activeWindow = application.ActiveWindow;

        WindowStartupLocation start;

        // A maximized host or a modeless dialog centers on the screen; only a modal dialog over a
        // restored window centers on its owner.
        if (activeWindow?.WindowState == PpWindowState.ppWindowMaximized || !modal)
        {
            start = WindowStartupLocation.CenterScreen;
        }
        else
        {
            start = WindowStartupLocation.CenterOwner;
        }

        window.WindowStartupLocation = start;
    }
}
