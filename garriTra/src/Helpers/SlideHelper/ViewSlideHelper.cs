/*
 * Tells whether an object is a slide, a slide master or a custom layout, using type patterns.
 */
namespace garriTra.Helpers.SlideHelper;

public static class ViewSlideHelper
{
    public static bool IsSlideOrMaster(object slide)
    {
        return slide is Microsoft.Office.Interop.PowerPoint.Slide or Microsoft.Office.Interop.PowerPoint.Master or Microsoft.Office.Interop.PowerPoint.CustomLayout;
    }
}
