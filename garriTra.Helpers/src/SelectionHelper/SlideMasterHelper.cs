/*
 * Brings a slide master or custom layout into view in the presentation's active window, and does
 * nothing when it is already shown. Both methods switch to master thumbnails view. Nothing is
 * caught here, so callers must handle failures.
 */
using Microsoft.Office.Interop.PowerPoint;

using System.Linq;
using Vanara.PInvoke;

using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;

namespace garriTra.Helpers.SelectionHelper
{
    public static class SlideMasterHelper
    {
        public static void TrySelect(this Master master)
        {
            var presentation = master.ParentOf<Presentation>();
            var window = presentation.GetActiveWindow();

            if (window.GetViewSlide() is Master currentMaster && currentMaster == master)
            {
                return;
            }

            window.ViewType = PpViewType.ppViewMasterThumbnails;
   
            // For a master, its first custom layout is selected if there is one. Two messages are
            // then posted to the window handle; PostMessage queues them without waiting.
            master.CustomLayouts.OfType<CustomLayout>().FirstOrDefault()?.Select();
            var hWnd = new System.IntPtr(window.HWND);
            User32.PostMessage(hWnd, 0x100, (System.IntPtr)0x21, System.IntPtr.Zero);
            User32.PostMessage(hWnd, 0x101, (System.IntPtr)0x21, System.IntPtr.Zero);
        }

        public static void TrySelect(this CustomLayout layout)
        {
            var presentation = layout.ParentOf<Presentation>();
            var window = presentation.GetActiveWindow();

            if (window.GetViewSlide() is CustomLayout currentLayout && currentLayout == layout)
            {
                return;
            }

            window.ViewType = PpViewType.ppViewMasterThumbnails;
            layout.Select();
        }
    }
}
