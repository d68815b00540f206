/*
 * Places PowerPoint guides on every Guides collection it is handed, turning the percentage values
 * of a GuidesSetting into positions on the slide. Refresh clears each collection, adds the
 * optional center guides, and then adds the margin, header and footer guides. Each helper converts
 * a fraction of the slide size into a guide position through AddVerticalGuides or
 * AddHorizontalGuides. Those two drop fractions of exactly 0 or 1, so no guide sits on a slide
 * edge. Settings are stored in percent, which is why every fraction divides by 100.
 */
namespace garriTra.Plugins.UniformGuides.Models {
    #region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;

using Microsoft.Office.Interop.PowerPoint;

    #endregion

    public class GuidesFactory {
        public void Refresh(IEnumerable<IEnumerable<Guides>> guidesList,
                            GuidesSetting guidesSetting, bool isCenterGuidesVisible,
                            Size slideSize) {
            foreach (var guides in guidesList) {
                foreach (var guide in guides) {
                    // Clearing first means each call replaces the earlier layout instead of
                    // stacking new guides on top of it.
                    guide.ClearGuides();
                    if (isCenterGuidesVisible) {
                        CreateCenterGuides(guide, guidesSetting, slideSize);
                    }

                    CreateMarginGuides(guide, guidesSetting,
                                       slideSize);
                    CreateHeaderGuides(guide, guidesSetting,
                                       slideSize);
                    CreateFooterGuides(guide, guidesSetting, slideSize);
                }
            }
        }

        /// <summary>
        /// The position uses the same units as slideSize; for example, width 960 and fraction 0.05
        /// gives a guide at 48. Exact 0 and 1 are skipped, so a margin of 0 adds no guide.
        /// </summary>
        private static void AddVerticalGuides(Guides guides, Size slideSize, double percentage) {
            if (!percentage.Equals(0d) && !percentage.Equals(1d)) {
                guides.Add(PpGuideOrientation.ppVerticalGuide, (float)(slideSize.Width * percentage));
            }
        }

        private static void AddHorizontalGuides(Guides guides, Size slideSize, double percentage) {
            if (!percentage.Equals(0d) && !percentage.Equals(1d)) {
                guides.Add(PpGuideOrientation.ppHorizontalGuide, (float)(slideSize.Height * percentage));
            }
        }

        private static void CreateCenterGuides(Guides guides, GuidesSetting guidesSetting,
                                               Size slideSize) {
            // Averages the header's lower edge, (TopMargin + HeaderHeight) / 100, and the footer's
            // upper edge, 1 - (BottomMargin + FooterHeight) / 100, which gives this expression.
            // With top 5, header 10, bottom 5 and footer 5, the edges are 0.15 and 0.9, and the
            // guide lands at 0.5 + 5/200 = 0.525.
            AddHorizontalGuides(guides, slideSize, 0.5 + (guidesSetting.TopMargin +
                                                          guidesSetting.HeaderHeight -
                                                          guidesSetting.BottomMargin -
                                                          guidesSetting.FooterHeight) / 200);
            AddVerticalGuides(guides, slideSize, 0.5);
        }

        private static void CreateMarginGuides(Guides guides, GuidesSetting guidesSetting,
                                               Size slideSize) {
            AddHorizontalGuides(guides, slideSize, guidesSetting.TopMargin / 100);
            AddHorizontalGuides(guides, slideSize,
                                1 - guidesSetting.BottomMargin / 100);
            AddVerticalGuides(guides, slideSize, guidesSetting.SideMargin / 100);
            // The same side margin is measured in from the right edge, so the two vertical guides
            // are symmetric.
            AddVerticalGuides(guides, slideSize, 1 - guidesSetting.SideMargin / 100);
        }

        private static void CreateHeaderGuides(Guides guides, GuidesSetting guidesSetting,
                                             Size slideSize) {
            AddHorizontalGuides(guides, slideSize,
                                (guidesSetting.TopMargin + guidesSetting.HeaderHeight) / 100);
            // A second guide sits IntervalMargin percent below the header edge; with
            // IntervalMargin 0, both guides take the same position and both are added.
            AddHorizontalGuides(guides, slideSize,
                                (guidesSetting.TopMargin + guidesSetting.HeaderHeight + guidesSetting.IntervalMargin)
                                / 100);
        }

        private static void CreateFooterGuides(Guides guides, GuidesSetting guidesSetting,
                                               Size slideSize) {
            // These guides are measured up from the bottom edge, mirroring the header guides.
            AddHorizontalGuides(guides, slideSize,
                                1 - (guidesSetting.BottomMargin + guidesSetting.FooterHeight) / 100);
            AddHorizontalGuides(guides, slideSize,
                                1 - (guidesSetting.BottomMargin + guidesSetting.FooterHeight +
                                     guidesSetting.IntervalMargin) / 100);
        }
    }
}
