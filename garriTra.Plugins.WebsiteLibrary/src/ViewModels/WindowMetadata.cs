/*
 * Snapshot of a Telerik RadWindow's resize mode, button visibility, state and bounds that Restore
 * writes back onto a window; window state is applied before geometry.
 */
#region

using Telerik.Windows.Controls;

using Rect = System.Windows.Rect;
using ResizeMode = System.Windows.ResizeMode;
using WindowState = System.Windows.WindowState;

#endregion

namespace garriTra.Plugins.WebsiteLibrary.ViewModels
{
    public class WindowMetadata
    {
        public WindowMetadata(ResizeMode resizeMode, bool hideMinimizeButton, bool hideMaximizeButton,
            WindowState windowState, Rect rect)
        {
            ResizeMode = resizeMode;
            HideMinimizeButton = hideMinimizeButton;
            HideMaximizeButton = hideMaximizeButton;
            WindowState = windowState;
            Rect = rect;
        }

        public ResizeMode ResizeMode { get; }
        public bool HideMinimizeButton { get; }
        public bool HideMaximizeButton { get; }
        public WindowState WindowState { get; }
        public Rect Rect { get; }

        public void Restore(RadWindow window)
        {
            window.ResizeMode = ResizeMode;
            window.HideMinimizeButton = HideMinimizeButton;
            window.HideMaximizeButton = HideMaximizeButton;
            window.WindowState = WindowState;
            // Bounds are applied only when the size differs: a window already 800x600 at (10,10)
            // keeps that position even if Rect is 800x600 at (200,100).
            if (!Equals(window.Width, Rect.Width) || !Equals(window.Height, Rect.Height))
            {
                window.Left = Rect.Left;
                window.Top = Rect.Top;
                window.Width = Rect.Width;
                window.Height = Rect.Height;
            }
        }
    }
}
