/*
 * Rebuilds the guide lines of every Guides collection in a nested set from one GuidesSetting and a
 * slide size. Refresh clears each collection and then adds centre, margin, header and footer
 * guides. Each setting value is a percentage of the slide, so it is divided by 100 and scaled by
 * the slide height or width. Positions that fall exactly on a slide edge are skipped.
 */
namespace garriTra.Plugins.UniformGuides.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Microsoft.Office.Interop.PowerPoint;

    using garriTra.Helpers.ApplicationHelper;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    public class GuidesFactory
    {
        public void Refresh(IEnumerable<IEnumerable<Guides>> guideseses, GuidesSetting guidesSetting, bool isCenterGuidesVisible, Size slideSize)
        {
            foreach (var guidese in guideseses)
            {
                foreach (var guides in guidese)
                {
                    // Clearing first means repeated refreshes replace the guides instead of piling
                    // new ones on top of the old ones.
                    GuidesHelper.RemoveGuides(guides);

                    if(isCenterGuidesVisible)
                        CreateCenterGuides(guides, guidesSetting, slideSize);

                    CreateHorizontalGuides(guides, guidesSetting, slideSize);
                    CreateHeaderHorizontalGuides(guides, guidesSetting, slideSize);
                    CreateFooterHorizontalGuides(guides, guidesSetting, slideSize);
                }
            }
        }

        private static void AddGuideHorizontal(Guides o, Size s, double percentage)
        {
            // A fraction of exactly 0 or 1 is a slide edge, so no guide is added there; for
            // example, a top margin of 0 gives 0/100 = 0 and is skipped.
            if (!percentage.Equals(0) && !percentage.Equals(1))
                GuidesHelper.TryAddGuide(o, PowerPoint.PpGuideOrientation.ppGuideHorizontal, s.Height * percentage);
        }

        private static void AddGuideVertical(Guides o, Size s, double percentage)
        {
            if (!percentage.Equals(0) && !percentage.Equals(1))
                GuidesHelper.TryAddGuide(o, PowerPoint.PpGuideOrientation.ppGuideVertical, s.Width * percentage);
        }

        private static void CreateCenterGuides(Guides o, GuidesSetting s, Size sz)
        {
            // This centres the line within the space between the header and the footer; with
            // header 15, footer 9 and margins 0 the fraction is 0.5 + 6/200 = 0.53, the midpoint
            // of 0.15 and 0.91.
            AddGuideHorizontal(o, sz, 0.5 + (s.TopMargin + s.HeaderHeight - s.BottomMargin - s.FooterHeight) / 200);
            AddGuideVertical(o, sz, 0.5);
        }

        private static void CreateHorizontalGuides(Guides o, GuidesSetting s, Size sz)
        {
            // Top and bottom fractions are measured from opposite edges; a bottom margin of 0
            // gives 1 - 0 = 1, which is skipped.
            AddGuideHorizontal(o, sz, s.TopMargin / 100);
            AddGuideHorizontal(o, sz, 1 - s.BottomMargin / 100);
            AddGuideVertical(o, sz, s.SideMargin / 100);
            AddGuideVertical(o, sz, 1 - s.SideMargin / 100);
        }

        private static void CreateHeaderHorizontalGuides(Guides o, GuidesSetting s, Size sz)
        {
            // The interval puts a second line below the header; for example, header 15 and
            // interval 1.5 give guides at 0.15 and 0.165.
            AddGuideHorizontal(o, sz, (s.TopMargin + s.HeaderHeight) / 100);
            AddGuideHorizontal(o, sz, (s.TopMargin + s.HeaderHeight + s.IntervalMargin) / 100);
        }

        private static void CreateFooterHorizontalGuides(Guides o, GuidesSetting s, Size sz)
        {
            // This mirrors the header from the bottom edge; for example, footer 9 and interval 1.5
            // give 0.91 and 0.895.
            AddGuideHorizontal(o, sz, 1 - (s.BottomMargin + s.FooterHeight) / 100);
            AddGuideHorizontal(o, sz, 1 - (s.BottomMargin + s.FooterHeight + s.IntervalMargin) / 100);
        }
    }
}
