/*
 * Counts and removes a design's custom layouts, then deletes the design itself once its slide
 * master has none left.
 */
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Logger;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationLayout : CompressPresentationBase
    {
        /// <summary>
        /// This property has no initializer, so it holds the enum default, Layout (0).
        /// </summary>
        public override CompressPresentationPart Type { get; }

        public override string CountStringFormat { get; } = Resources.CompressPresentation_LayoutCount;

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            Design design = (Design)(object)element;
            // The loop walks backward over the 1-based collection. A layout whose deletion fails
            // is logged by DeleteObject and stays in place.
            for (int i = design.SlideMaster.CustomLayouts.Count; i >= 1; i--)
            {
                var customLayout = design.SlideMaster.CustomLayouts[i];
                DeleteObject(customLayout);
            }
            // The count is read again, so the design is kept if any layout survived. For example,
            // 5 layouts with 1 failing leave a count of 1.
            if (design.SlideMaster.CustomLayouts.Count == 0)
            {
                DeleteObject(design);
            }
        }

        public override int Count<T>(T element)
        {
            if (IsMatch(element))
            {
                return ((Design)(object)element).SlideMaster.CustomLayouts.Count;
            }
            return 0;
        }

        public override bool IsMatch<T>(T element)
        {
            return (object)element is Design;
        }
    }
}
