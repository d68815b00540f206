/*
 * Rebuilds PowerPoint guides from a GuidesSetting whose values are percentages of the slide.
 * Refresh walks every Guides collection in the nested sequence and passes it to
 * GuidesHelper.RemoveGuides. It then adds center guides only when requested, and always adds
 * margin, header-area and footer-area guides. Each percentage is divided by 100 into a fraction,
 * which the two Add*Guide helpers multiply by slide height or width before calling
 * GuidesHelper.TryAddGuide.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using static garriTra.Helpers.ApplicationHelper;

namespace garriTra.Plugins.UniformGuides.Models
{
    public class GuidesFactory
    {
        public void Refresh(IEnumerable<IEnumerable<Guides>> guidesList, GuidesSetting guidesSetting, bool isCenterGuidesVisible, Size slideSize)
        {
            foreach (var guidesRange in guidesList)
            {
                foreach (var guides in guidesRange)
                {
                    GuidesHelper.RemoveGuides(guides);
                    if (isCenterGuidesVisible)
                    {
                        AddCenterGuides(guides, guidesSetting, slideSize);
                    }
                    AddMarginGuides(guides, guidesSetting, slideSize);
                    AddHeaderAreaGuides(guides, guidesSetting, slideSize);
                    AddFooterAreaGuides(guides, guidesSetting, slideSize);
                }
            }
        }

        #region Add

        /// <summary>
        /// A fraction of exactly 0 or 1 would sit on the slide edge, so it is dropped; with
        /// TopMargin 0, the top margin guide at 0/100 is skipped.
        /// </summary>
        private static void AddHorizontalGuide(Guides g, Size o, double t)
        {
            if (!t.Equals(0) && !t.Equals(1)) GuidesHelper.TryAddGuide(g, PpGuideOrientation.ppHorizontalGuide, o.Height * t);
        }

        private static void AddVerticalGuide(Guides g, Size o, double t)
        {
            if (!t.Equals(0) && !t.Equals(1)) GuidesHelper.TryAddGuide(g, PpGuideOrientation.ppVerticalGuide, o.Width * t);
        }

        private static void AddCenterGuides(Guides g, GuidesSetting o, Size t)
        {
            // The horizontal center is the midpoint between the header bottom and the footer top,
            // ((Top+Header) + (100-Bottom-Footer))/2/100, simplified here; with header 15, footer
            // 9 and zero margins it is 0.5+6/200 = 0.53, halfway between 15% and 91%.
            AddHorizontalGuide(g, t, 0.5 + (o.TopMargin + o.HeaderHeight - o.BottomMargin - o.FooterHeight) / 200);
            AddVerticalGuide(g, t, 0.5);
        }

        private static void AddMarginGuides(Guides g, GuidesSetting o, Size t)
        {
            AddHorizontalGuide(g, t, o.TopMargin / 100);
            AddHorizontalGuide(g, t, 1 - o.BottomMargin / 100);
            AddVerticalGuide(g, t, o.SideMargin / 100);
            AddVerticalGuide(g, t, 1 - o.SideMargin / 100);
        }

        private static void AddHeaderAreaGuides(Guides g, GuidesSetting o, Size t)
        {
            AddHorizontalGuide(g, t, (o.TopMargin + o.HeaderHeight) / 100);
            // The second guide sits IntervalMargin further down, marking a gap below the header.
            AddHorizontalGuide(g, t, (o.TopMargin + o.HeaderHeight + o.IntervalMargin) / 100);
        }

        private static void AddFooterAreaGuides(Guides g, GuidesSetting o, Size t)
        {
            // Measured up from the bottom edge; with footer 9, bottom 0 and interval 1.5, the
            // guides land at 91% and 89.5% of the height.
            AddHorizontalGuide(g, t, 1 - (o.BottomMargin + o.FooterHeight) / 100);
            AddHorizontalGuide(g, t, 1 - (o.BottomMargin + o.FooterHeight + o.IntervalMargin) / 100);
        }

        #endregion
    }
}
