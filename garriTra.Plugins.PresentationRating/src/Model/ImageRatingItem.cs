/*
 * Checks that no image part used by a slide, slide master or slide layout is larger than the limit
 * in size, using OpenXmlHelper.GetPartSize to measure each part. Validate joins the image parts
 * from GetSlideImageParts and GetMasterImageParts and fails at the first oversized one.
 * HandleIfInvalid then sets a fixed description, and Solve navigates to an address built from
 * MvxAddress.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.PresentationRating.Properties;
using M = Microsoft.Office.Interop.PowerPoint;
using MvvmCross;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class ImageRatingItem : RatingItem
    {
        #region Constructors and Destructors

        private readonly double size;

        #endregion

        #region Methods

        protected override bool Validate(M.Presentation presentation, PresentationDocument document)
        {
            var part = document.PresentationPart;
            // Any stops at the first oversized part. Because there is no Distinct, an image shared
            // by several slides may be measured more than once. The comparison is strict, so a
            // part exactly equal to size still passes.
            return !part.SlideParts.SelectMany(GetSlideImageParts)
                .Concat(part.SlideMasterParts.SelectMany(GetMasterImageParts))
                .Any(o => garriTra.Helpers.ApplicationHelper.OpenXmlHelper.GetPartSize(o) > this.size);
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
            this.Result = Resources.PresentationRating_Image_InvalidDescription;
        }

        internal static IEnumerable<ImagePart> GetSlideImageParts(SlidePart part)
        {
            return part.ImageParts;
        }

        /// <summary>
        /// Yields the master's own images first, then the images of each layout under it.
        /// </summary>
        internal static IEnumerable<ImagePart> GetMasterImageParts(SlideMasterPart part)
        {
            foreach (var image in part.ImageParts)
            {
                yield return image;
            }

            foreach (var layout in part.SlideLayoutParts)
            {
                foreach (var image in layout.ImageParts)
                {
                    yield return image;
                }
            }
        }
        #endregion
    }
}
