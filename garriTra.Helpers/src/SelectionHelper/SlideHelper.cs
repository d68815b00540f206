/*
 * Moves a PowerPoint window to a slide and reads what the window currently shows. TrySelect finds
 * the presentation's active window and returns early if that slide is already in view. Otherwise
 * it toggles the view type so the window ends in normal view, goes to the slide and selects it.
 * GetViewSlide maps a master in view to the parent of its Shapes collection. Errors are logged and
 * give null or no action.
 */
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;

using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;

namespace garriTra.Helpers.SelectionHelper
{
    public static class SlideHelper
    {
        public static void TrySelect(this Slide slide)
        {
            try
            {
                var presentation = slide.ParentOf<Presentation>();
                var window = presentation.GetActiveWindow();

                if (window.GetViewSlide() is Slide currentSlide && currentSlide.SlideID == slide.SlideID)
                {
                    return;
                }

                try
                {
                    if (window != null)
                    {
                        // Switching to slide view and then to normal leaves the window in normal
                        // view; if either step throws, the catch still calls GotoSlide in the
                        // current view.
                        window.ViewType = PpViewType.ppViewSlide;
                        window.ViewType = PpViewType.ppViewNormal;
                    }

                    GotoSlideView(slide, window);
                }
                catch
                {
                    GotoSlideView(slide, window);
                }

                slide.Select();
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to select slide");
            }
        }

        public static SlideRange GetSelectedSlideRange(this Selection selection)
        {
            try
            {
                return selection.SlideRange;
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to get selected slide range.");

                return null;
            }
        }

        public static object GetViewSlide(this DocumentWindow window)
        {
            try
            {
                var slideObject = window?.View.Slide;

                // For a master, the returned object is the Parent of its Shapes collection, read
                // via InvokeGetProperty, rather than the Master itself.
                return slideObject is Master slideMaster
                    ? slideMaster.InvokeGetProperty<Shapes>("Shapes", true).Parent
                    : slideObject;
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to get slide of view.");

                return null;
            }
        }

        private static void GotoSlideView(Slide slide, DocumentWindow window)
        {
            window?.View.GotoSlide(slide.SlideIndex);
        }
    }
}
