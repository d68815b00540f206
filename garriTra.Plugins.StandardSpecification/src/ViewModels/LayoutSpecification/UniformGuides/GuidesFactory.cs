/*
 * Builds the preset guide layouts and redraws PowerPoint guides from one of them. RefreshAllGuides
 * first clears every guide in the active presentation: those on the presentation, on its slide
 * masters and on their custom layouts. It then adds the new set and switches guide display on.
 * Setting values are percentages of slide height or width, and each guide sits at that fraction of
 * the slide size. A fraction of exactly 0 or 1 is dropped, so a zero margin adds no guide at the
 * slide edge.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using garriTra.Plugins.StandardSpecification.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.StandardSpecification.ViewModels.LayoutSpecification.UniformGuides
{
    public class GuidesFactory
    {
        private Application _application;
        /// <summary>
        /// Presets fill the eight-argument constructor in this order: header height, top margin,
        /// footer height, bottom margin, side margin, interval. The None preset leaves all six
        /// values at zero.
        /// </summary>
        public ObservableCollection<GuidesSetting> GenerateDefaultGuidesSettings()
        {
            return new ObservableCollection<GuidesSetting>(new List<GuidesSetting>
            {
                new GuidesSetting("GuidesStyle_None", Resources.GuidesStyle_None),
                new GuidesSetting("GuidesStyle_Normal", Resources.GuidesStyle_Normal, 15, 0, 9, 0, 5.5, 1.5),
                new GuidesSetting("GuidesStyle_Narrow", Resources.GuidesStyle_Narrow, 10, 0, 5, 0, 2.5, 1),
                new GuidesSetting("GuidesStyle_Moderate", Resources.GuidesStyle_Moderate, 13, 0, 6, 0, 4, 1.5),
                new GuidesSetting("GuidesStyle_Wide", Resources.GuidesStyle_Wide, 15, 0, 9, 0, 5.5, 2.5),
            });
        }

        public void RefreshAllGuides(Application application, GuidesSetting guidesSetting, bool isGuidesLocked, bool isCenterGuidesVisible)
        {
            _application = application;
            // A null application ends the call without touching any guides.
            if(_application == null)
                return;
            var presentation = _application.ActivePresentation;
            // Removal runs first, so a repeated refresh replaces the guides instead of stacking
            // duplicates.
            RemoveAllGuides(presentation);
            AddAllGuides(presentation, guidesSetting, isGuidesLocked, isCenterGuidesVisible);
            _application.DisplayGuides = MsoTriState.msoTrue;
        }

        private static void AddAllGuides(Presentation presentation, GuidesSetting guidesSetting, bool isGuidesLocked, bool isCenterGuidesVisible)
        {
            float slideHeight = presentation.PageSetup.SlideHeight, slideWidth = presentation.PageSetup.SlideWidth;
            // When locked, guides go on each design's slide master rather than on the
            // presentation's own guide list. Otherwise only the presentation list gets them.
            if (isGuidesLocked)
            {
                foreach (Design design in presentation.Designs.Cast<Design>())
                {
                    AddGuides(design.SlideMaster.Guides, guidesSetting, isCenterGuidesVisible, slideHeight, slideWidth);
                }
            }
            else
            {
                AddGuides(presentation.Guides, guidesSetting, isCenterGuidesVisible, slideHeight, slideWidth);
            }
        }

        public static void AddGuides(Guides guides, GuidesSetting guidesSetting, bool isCenterGuidesVisible, float slideHeight, float slideWidth)
        {
            if (isCenterGuidesVisible)
                AddCenterGuides(guides, guidesSetting, slideHeight, slideWidth);
            AddSideGuides(guides, guidesSetting, slideHeight, slideWidth);
            AddHeaderGuides(guides, guidesSetting, slideHeight);
            AddFooterGuides(guides, guidesSetting, slideHeight);
        }

        private static void AddGuide(Guides guides, PpGuideOrientation ppGuideOrientation, double position)
        {
            if (guides != null)
                guides.Add(ppGuideOrientation, (float)position);
        }

        private static void AddHorizontalGuideByPercent(Guides guides, double slideHeight, double positionPercent)
        {
            // Exact 0 and 1 are the slide edges and are skipped. For the Normal preset, the top
            // margin gives 0 and the bottom gives 1 - 0/100 = 1, so neither adds a guide.
            if (!positionPercent.Equals(0) && !positionPercent.Equals(1))
                AddGuide(guides, PpGuideOrientation.ppHorizontalGuide, slideHeight * positionPercent);
        }

        private static void AddVerticalGuideByPercent(Guides guides, double slideWidth, double positionPercent)
        {
            if (!positionPercent.Equals(0) && !positionPercent.Equals(1))
                AddGuide(guides, PpGuideOrientation.ppVerticalGuide, slideWidth * positionPercent);
        }

        private static void AddCenterGuides(Guides guides, GuidesSetting guidesSetting, float slideHeight, float slideWidth)
        {
            // Centres the content area rather than the slide. With the Normal preset the fraction
            // is 0.5 + (0 + 15 - 0 - 9) / 200 = 0.53, which on a 540-point-high slide puts the
            // guide at 286.2 points. Under None the fraction is 0.5, so both centre guides still
            // appear.
            AddHorizontalGuideByPercent(guides, slideHeight, 0.5 + (guidesSetting.TopMargin + guidesSetting.HeaderHeight - guidesSetting.BottomMargin - guidesSetting.FooterHeight) / 200);
            AddVerticalGuideByPercent(guides, slideWidth, 0.5);
        }

        private static void AddSideGuides(Guides guides, GuidesSetting guidesSetting, float slideHeight, float slideWidth)
        {
            AddHorizontalGuideByPercent(guides, slideHeight, guidesSetting.TopMargin / 100);
            AddHorizontalGuideByPercent(guides, slideHeight, 1 - guidesSetting.BottomMargin / 100);
            // Normal's side margin of 5.5 gives the fractions 0.055 and 0.945. On a 960-point-wide
            // slide those are 52.8 and 907.2 points.
            AddVerticalGuideByPercent(guides, slideWidth, guidesSetting.SideMargin / 100);
            AddVerticalGuideByPercent(guides, slideWidth, 1 - guidesSetting.SideMargin / 100);
        }

        private static void AddHeaderGuides(Guides guides, GuidesSetting guidesSetting, float slideHeight)
        {
            // The two guides bound the header and the interval below it. Normal gives 0.15 and
            // 0.165 of the height.
            AddHorizontalGuideByPercent(guides, slideHeight, (guidesSetting.TopMargin + guidesSetting.HeaderHeight) / 100);
            AddHorizontalGuideByPercent(guides, slideHeight,
                (guidesSetting.TopMargin + guidesSetting.HeaderHeight + guidesSetting.IntervalMargin) / 100);
        }

        private static void AddFooterGuides(Guides guides, GuidesSetting guidesSetting, float slideHeight)
        {
            // Mirrors the header from the bottom edge. Normal gives 1 - 0.09 = 0.91 and 1 - 0.105
            // = 0.895.
            AddHorizontalGuideByPercent(guides, slideHeight, 1 - (guidesSetting.BottomMargin + guidesSetting.FooterHeight) / 100);
            AddHorizontalGuideByPercent(guides, slideHeight,
                1 - (guidesSetting.BottomMargin + guidesSetting.FooterHeight + guidesSetting.IntervalMargin) / 100);
        }

        public static void RemoveAllGuides(Presentation presentation)
        {
            RemoveGuides(presentation.Guides);
            foreach (Design design in presentation.Designs.Cast<Design>())
            {
                RemoveGuides(design.SlideMaster.Guides);
                foreach (CustomLayout customLayout in design.SlideMaster.CustomLayouts.Cast<CustomLayout>())
                {
                    RemoveGuides(customLayout.Guides);
                    // Each custom layout and design reference from the COM enumerations is
                    // released once its guides are gone.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(customLayout);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(design);
            }
        }

        private static void RemoveGuides(Guides guides)
        {
            // The collection is 1-based. Deleting from the last index down keeps the remaining
            // indices valid while the count shrinks.
            for (int i = guides.Count; i > 0; i--)
            {
                guides[i].Delete();
            }
        }
    }
}
