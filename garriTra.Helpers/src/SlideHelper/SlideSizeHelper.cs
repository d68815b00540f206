/*
 * Returns slide dimensions in points from a presentation's page setup, either directly or from a
 * slide-like object whose parent presentation is looked up first.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ComHelper;

namespace garriTra.Helpers.SlideHelper
{
    public static class SlideSizeHelper
    {
        public static Size GetSlideSize(object slide)
        {
            return GetSlideSize(InvokeHelper.ParentOf<Presentation>(slide));
        }

        public static Size GetSlideSize(this Presentation presentation)
        {
            return new Size(presentation.PageSetup.SlideWidth, presentation.PageSetup.SlideHeight);
        }
    }
}
