/*
 * Captures and reapplies a window's position and size as a Rect, or just its size as a Size, all
 * in WPF device-independent units. Restoring sets Left and Top before Width and Height.
 */
using System.Windows;

namespace garriTra.Helpers.WindowHelper
{
    public static class WindowPositionHelper
    {
        public static Rect GetWindowRect(this Window window)
        {
            return new Rect(window.Left, window.Top, window.Width, window.Height);
        }

        public static void RestoreWindowRect(this Window window, Rect rect)
        {
            window.Left = rect.Left;
            window.Top = rect.Top;
            window.Width = rect.Width;
            window.Height = rect.Height;
        }
        
        public static Size GetWindowSize(this Window window)
        {
            return new Size(window.Width,window.Height);
        }
        
        public static void RestoreWindowSize(this Window window, Size size)
        {
            window.Width = size.Width;
            window.Height = size.Height;
        }
        
    }
}
