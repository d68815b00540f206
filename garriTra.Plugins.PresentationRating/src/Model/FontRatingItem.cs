/*
 * Counts the distinct typeface names in East Asian and Latin font elements across slides, slide
 * masters and their layouts, and treats the presentation as acceptable when at most two of them
 * are outside the supported list. Validate collects shape trees with GetSlideShapeTree and
 * GetMasterShapeTrees and reads names from them with GetFontNames. It stores the unsupported count
 * in fontCount, which HandleIfInvalid later formats into Result. Solve resolves the MvvmCross
 * navigation service and navigates to an address built from MvxAddress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.PresentationRating.Properties;
using M = Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using ShapeTree = DocumentFormat.OpenXml.Presentation.ShapeTree;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class FontRatingItem : RatingItem
    {
        #region Constructors and Destructors

        private readonly List<string> supportedFont;
        /// <summary>
        /// Written by Validate and read by HandleIfInvalid, so Validate has to run first for the
        /// message to show the right number.
        /// </summary>
        private int fontCount;

        #endregion

        #region Methods

        protected override bool Validate(M.Presentation presentation, PresentationDocument document)
        {
            var part = document.PresentationPart;
            var presentationFont = part.SlideParts
                .Select(GetSlideShapeTree)
                .Concat(part.SlideMasterParts.SelectMany(GetMasterShapeTrees))
                .SelectMany(GetFontNames)
                .Distinct();
            // Except is a set operation using default case-sensitive string equality, so
            // duplicates collapse. For example, fonts {A, B, C, D} with supported {A} give 3,
            // which fails.
            this.fontCount = presentationFont.Except(this.supportedFont).Count();
            return this.fontCount <= 2;
        }

        protected override void Solve()
        {
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate($"lornerix://{this.MvxAddress}");
        }

        protected override void HandleIfValid()
        {
        }

        protected override void HandleIfInvalid()
        {
            this.Result = string.Format(Resources.PresentationRating_Font_InvalidDescription, this.fontCount);
        }

        internal static ShapeTree GetSlideShapeTree(SlidePart part)
        {
            return part.Slide.CommonSlideData.ShapeTree;
        }

        /// <summary>
        /// Yields the master's own tree first, then one tree for each layout under it.
        /// </summary>
        internal static IEnumerable<ShapeTree> GetMasterShapeTrees(SlideMasterPart part)
        {
            yield return part.SlideMaster.CommonSlideData.ShapeTree;

            foreach (var layout in part.SlideLayoutParts)
            {
                yield return layout.SlideLayout.CommonSlideData.ShapeTree;
            }
        }

        internal static IEnumerable<string> GetFontNames(ShapeTree tree)
        {
            return tree.Descendants<EastAsianFont>().Select(font => font.Typeface.Value)
                .Concat(tree.Descendants<LatinFont>().Select(font => font.Typeface.Value));
        }
        #endregion
    }
}
