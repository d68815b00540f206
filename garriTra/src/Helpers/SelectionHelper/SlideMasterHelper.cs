/*
 * Brings a slide master or custom layout into view in the master thumbnails view and selects it.
 * Each method returns early when GetViewSlide already reports that same object. Neither method
 * catches errors.
 */
using System.Linq;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.SelectionHelper;

public static class SlideMasterHelper {
    public static void TrySelect(this Master master) {
        Presentation presentation = master.ParentOf<Presentation>();
        DocumentWindow? window = presentation.GetActiveWindow();
        if (window?.GetViewSlide() == (object) master) {
            return;
        }

        if (window != null) {
            window.ViewType = PpViewType.ppViewMasterThumbnails;
            // The master itself is not selected; its first custom layout is selected instead, when
            // the master has one.
            CustomLayout? firstCustomLayout = master.CustomLayouts.OfType<CustomLayout>().FirstOrDefault();
            firstCustomLayout?.Select();

            // send win message manually to fix the selection issue in slide master view
            nint hwnd = window.HWND;
            Vanara.PInvoke.User32.SendMessage(hwnd, 0x0100 /* WM_KEYDOWN */, 0, 0);
            Vanara.PInvoke.User32.SendMessage(hwnd, 0x0101 /* WM_KEYUP */, 0, 0);
        }
    }

    public static void TrySelect(this CustomLayout layout) {
        Presentation presentation = layout.ParentOf<Presentation>();
        DocumentWindow? window = presentation.GetActiveWindow();
        if (window?.GetViewSlide() == (object) layout) {
            return;
        }

        if (window != null) {
            window.ViewType = PpViewType.ppViewMasterThumbnails;
        }

        // The layout is selected even when no active window was found.
        layout.Select();
    }
}
