/*
 * Rates font use from the Open XML package: East Asian and Latin typeface names are gathered from
 * the shape trees of every slide, slide master and slide layout, then deduplicated and compared
 * with a fixed allow-list. The check passes when at most two names fall outside that list, and
 * solving opens a font-solving view.
 */
using garriTra.Plugins.PresentationRating.ViewModels;
using MvvmCross;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Drawing;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class FontRatingItem : RatingItem
    {
        /// <summary>
        /// Except compares these exactly and case-sensitively, so a name that differs only in case
        /// counts as outside the list.
        /// </summary>
        private readonly List<string> allowFontNames;
        /// <summary>
        /// Set by Validate; when the document has no presentation part it is not reset and keeps
        /// the previous count, which is zero on first use.
        /// </summary>
        private int dirtyFonts;

        public FontRatingItem() : base(RatingKind.Font)
        {
            allowFontNames = new List<string> { "Calibri", "Arial", "Times New Roman", "Courier New" };
        }

        /// <summary>
        /// 整体检查幻灯片中包含的字体
        /// </summary>
        protected override bool Validate(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PresentationDocument document)
        {
            var presentationPart = document.PresentationPart;
            // The null-conditional operator short-circuits the whole chain to null when there is
            // no presentation part; otherwise slide trees come first, then each master's tree
            // followed by its layouts' trees.
            var shapeTree = presentationPart?.SlideParts.Select(GetSlideShapeTree)
                .Concat(presentationPart?.SlideMasterParts.SelectMany(GetLayoutShapeTrees));

            var fonts = shapeTree?.SelectMany(GetFontNames).Distinct();
            if (fonts != null)
                dirtyFonts = fonts.Except(allowFontNames).Count();

            // Example: Calibri, SimSun and Consolas give two names outside the list and pass; a
            // third unknown name fails.
            return dirtyFonts <= 2;
        }

        protected override async Task Solve()
        {
            await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<FontSolvingViewModel>();
        }

        /// <summary>
        /// 获取内容视图
        /// </summary>
        internal static ShapeTree? GetSlideShapeTree(SlidePart part) => part.Slide.CommonSlideData?.ShapeTree;

        /// <summary>
        /// 获取所有类型的视图
        /// </summary>
        internal static IEnumerable<ShapeTree?> GetLayoutShapeTrees(SlideMasterPart part)
        {
            yield return part.SlideMaster.CommonSlideData?.ShapeTree;
            foreach (var item in part.SlideLayoutParts)
            {
                yield return item.SlideLayout.CommonSlideData?.ShapeTree;
            }
        }

        /// <summary>
        /// 获取视图中使用的所有字体
        /// </summary>
        internal static IEnumerable<string>? GetFontNames(ShapeTree? shape)
        {
            // Duplicates between the two font kinds are kept here; Validate removes them with
            // Distinct.
            return shape?.Descendants<EastAsianFont>().Select(font => font.Typeface?.Value)
                .Concat(shape?.Descendants<LatinFont>().Select(font => font.Typeface?.Value));
        }
    }
}
