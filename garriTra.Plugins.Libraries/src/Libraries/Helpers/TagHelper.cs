/*
 * Appends a value and a semicolon to a slide's tag instead of overwriting it. Overloads accept a
 * loosely typed object or a slide range and forward to the Slide version.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class TagHelper
    {
        #region Methods

        public static void SetSlideTag(this Slide slide, string key, string value)
        {
            var oldDataFromTag = TagsHelper.GetTag(slide, key);
            // Example: an existing tag of "a;" and the value "b" give "a;b;".
            var newDataFromTag = oldDataFromTag + value + ";";
            TagsHelper.SetTag(slide, key, newDataFromTag);
        }

        public static void SetSlideTag(this object slide, string key, string value)
        {
            if (slide is Slide newSlide)
                SetSlideTag(newSlide, key, value);
        }

        public static void SetSlideTag(this SlideRange slideRange, string key, string value)
        {
            if (slideRange == null)
                return;
            // Only the first slide of the range is tagged.
            SetSlideTag(slideRange[1], key, value);
        }

        #endregion
    }
}
