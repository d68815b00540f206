/*
 * Tells whether an object is a normal slide, a slide master or a custom layout; null gives false.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.SlideHelper
{
    public static class ViewSlideHelper
    {
        public static bool IsSlideOrMaster(object slide)
        {
            return slide is Slide || slide is Master || slide is CustomLayout;
        }
    }
}
