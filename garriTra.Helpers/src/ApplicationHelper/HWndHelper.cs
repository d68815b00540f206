/*
 * Returns Win32 window handles for PowerPoint windows as IntPtr. Each window-specific overload
 * falls back to the application's main window handle when reading the window's own HWND throws.
 */
using Microsoft.Office.Interop.PowerPoint;

using FileFormat = Microsoft.Office.Core.MsoFileFormat;

using DocumentFormat.OpenXml.Packaging;

using System;
using System.IO.Compression;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class HWndHelper
    {
        /// <summary>
        /// 获取窗口句柄
        /// </summary>
        public static IntPtr GetDirectHWnd(this Application application)
        {
            // Read straight from Application.HWND with no fallback, so exceptions propagate.
            return new IntPtr(application.HWND);
        }

        public static IntPtr GetHWnd(this Application application)
        {
            try
            {
                // Any exception from ActiveWindow or its HWND leads to the main application handle
                // instead.
                return new IntPtr(application.ActiveWindow.HWND);
            }
            catch (Exception)
            {
                return application.GetDirectHWnd();
            }
        }

        public static IntPtr GetHWnd(this DocumentWindow window)
        {
            try
            {
                return new IntPtr(window.HWND);
            }
            catch (Exception)
            {
                return window.Application.GetDirectHWnd();
            }
        }

        public static IntPtr GetHWnd(this SlideShowWindow window)
        {
            try
            {
                return new IntPtr(window.HWND);
            }
            catch (Exception)
            {
                return window.Application.GetDirectHWnd();
            }
        }
    }
}
