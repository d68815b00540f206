/*
 * Shows a given slide in the presentation's active window and selects it, and reads the current
 * selection or view slide, logging errors instead of throwing them. TrySelect calls GetViewSlide,
 * which activates the window, and returns early when the slide is already in view.
 */
using System;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;

namespace garriTra.Helpers.SelectionHelper;

public static class SlideHelper {
    public static void TrySelect(this Slide slide) {
        try {
            Presentation presentation = slide.ParentOf<Presentation>();
            DocumentWindow? window = presentation.GetActiveWindow();
            Slide? currentSlide = window?.GetViewSlide() as Slide;
            // Slides are matched by SlideID, so a slide already in view is left as it is.
            if (currentSlide != null && currentSlide.SlideID == slide.SlideID) {
                return;
            }

            try {
                if (window != null) {
                    // The window is switched to slide view and back to normal view before the
                    // jump; if any of this throws, the catch still tries GotoSlide.
                    window.ViewType = PpViewType.ppViewSlide;
                    window.ViewType = PpViewType.ppViewNormal;
                }

                GoToSlide();
            }
            catch (Exception) {
                GoToSlide();
            }

            slide.Select();

            void GoToSlide() {
                window?.View.GotoSlide(slide.SlideIndex);
            }
        }
        catch (Exception ex) {
            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "选中幻灯片时出现错误");
        }
    }

    public static SlideRange? GetSelectedSlideRange(this Selection selection) {
        try {
            return selection.SlideRange;
        }
        catch (Exception ex) {
            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "获取选中幻灯片时出现错误");
            return null;
        }
    }

    public static object? GetViewSlide(this DocumentWindow window) {
        try {
            window.Activate();
            object? currentSlideObj = window.View.Slide;
            // When a master is in view, the Parent of its Shapes collection, read through
            // reflection, is returned; any other object is returned unchanged.
            return currentSlideObj switch {
                Master master => master.GetPropertyValue<Shapes>("Shapes")?.Parent,
                var _ => currentSlideObj
            };
        }
        catch (Exception ex) {
            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "获取视图幻灯片时出现错误");
            return null;
        }
    }

    public static void FixView(this DocumentWindow window) {
        // The second pane is activated only in normal view; other view types are left unchanged.
        if (window.ViewType == PpViewType.ppViewNormal) {
            window.Panes.Item(2).Activate();
        }
    }
}
