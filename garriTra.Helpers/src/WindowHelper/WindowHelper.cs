/*
 * WPF window helpers that set or read a window's native owner and handle, and choose how a window
 * centers against the PowerPoint application. The owner and handle methods tolerate a null window.
 * CenterWindow only changes the startup location, so it takes effect only if called before the
 * window is shown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ApplicationHelper;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Helpers.WindowHelper
{
    public static class WindowHelper
    {
        public const double HiddenWindowTop = -10000.0;
        public const double HiddenWindowLeft = -10000.0;

        public static void SetWindowOwner(this Window window, nint hWnd = 0)
        {
            if (window == null)
            {
                return;
            }
            
            // A topmost window gets no owner: any handle passed in is replaced by zero.
            if (window.Topmost) hWnd = IntPtr.Zero;

            WindowInteropHelper helper = new WindowInteropHelper(window);
            
            helper.Owner = hWnd;
        }

        public static IntPtr GetWindowHandle(this Window window)
        {
            if (window == null)
            {
                return IntPtr.Zero;
            }
            
            WindowInteropHelper helper = new WindowInteropHelper(window);
            
            // The handle is zero until the window's native source exists, for example before Show.
            return helper.Handle;
        }

        
        public static void CenterWindow(this Window window, Application application, bool modal)
        {
            // Nothing changes when PowerPoint has no document windows or the window's location is
            // set manually.
            if (application.Windows.Count == 0 || window.WindowStartupLocation == WindowStartupLocation.Manual) return;

            var activeWindow = DocumentWindowHelper.TryGetActiveWindow(application);

            // A null active window is not maximized, so the modal flag alone decides the case.
            if (activeWindow?.WindowState == PpWindowState.ppWindowMaximized || !modal)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }
    }
}
