/*
 * Passes validation only when no image stored in the presentation package is larger than 1 MB. It
 * looks at images attached to slides, slide masters and their layouts through the Open XML
 * document, not the interop object. Solve opens the image analysis view so the user can act on the
 * images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ByteSizeLib;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.PresentationRating.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class ImageRatingItem : RatingItem
    {
        /// <summary>
        /// Limit in bytes, kept as double so it compares directly with stream lengths.
        /// </summary>
        private readonly double _maxActualSize = ByteSize.FromMegaBytes(1).Bytes;

        public ImageRatingItem() : base(RatingKind.Image)
        {
        }

        protected override bool Validate(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PresentationDocument document)
        {
            var part = document.PresentationPart;
            // A package without a presentation part cannot be checked, so it fails.
            if (part is null) return false;

            // The same image can appear more than once here, which is harmless because Any only
            // needs one oversized entry.
            var items = part.SlideParts.SelectMany(a => a.ImageParts)
                .Concat(part.SlideMasterParts.SelectMany(GetMasterImages));
            return items != null && !items.Any(a =>
            {
                var length = a.GetStream().Length;
                // An image exactly at the limit still passes; only strictly larger ones fail.
                return length > _maxActualSize;
            });
        }

        protected override async Task Solve()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ImageAnalysisViewModel>();
        }

        /// <summary>
        /// Yields the master's own images first, then those of each of its layouts.
        /// </summary>
        private static IEnumerable<ImagePart> GetMasterImages(SlideMasterPart part)
        {
            foreach (var img in part.ImageParts)
                yield return img;

            foreach (var child in part.SlideLayoutParts)
                foreach (var it in child.ImageParts)
                    yield return it;
        }
    }
}
