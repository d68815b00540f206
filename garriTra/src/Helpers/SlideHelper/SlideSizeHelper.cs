/*
 * Reports slide dimensions as a WPF Size built from the presentation's page setup. The
 * presentation is given directly or found through an object's parent chain.
 */
using garriTra.Helpers.ComHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace garriTra.Helpers.SlideHelper;

public static class SlideSizeHelper
{
    public static Size GetSlideSize(object slide)
    {
        return (slide?.ParentOf<Presentation>()).GetSlideSize();
    }

    public static Size GetSlideSize(this Presentation presentation)
    {
        return new Size(presentation.PageSetup.SlideWidth, presentation.PageSetup.SlideHeight);
    }
}
