/*
 * Decides whether a presentation has custom guides by building groups of guides. The first group
 * always comes from the slide view properties. A second group, flattened across all slide master
 * extension guide lists, is added unless the recorded application version parses as a number below
 * 15. Validate returns true as soon as any group passes HasCustomGuides. HandleIfInvalid sets a
 * fixed description, and Solve navigates to an address built from MvxAddress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Office2013.PowerPoint;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Plugins.PresentationRating.Properties;
using M = Microsoft.Office.Interop.PowerPoint;
using MvvmCross;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class GuideRatingItem : RatingItem
    {
        #region Methods

        protected override bool Validate(M.Presentation presentation, PresentationDocument document)
        {
            return this.GetGroups(document).Any(HasCustomGuides);
        }

        private IEnumerable<IEnumerable<GuideModel>> GetGroups(PresentationDocument document)
        {
            yield return document.PresentationPart.ViewPropertiesPart.ViewProperties.SlideViewProperties.CommonSlideViewProperties.GuideList.OfType<Guide>().Select(guide => new GuideModel(guide));
            // If the version text does not parse, the check is skipped and the master group is
            // still produced. A version of 14 stops after the first group.
            if (double.TryParse(document.ExtendedFilePropertiesPart.Properties.ApplicationVersion.Text, out double applicationVersion) && applicationVersion < 15)
            {
                yield break;
            }
            // Masters without an extension list are skipped, as are extensions without a guide
            // list.
            yield return document.PresentationPart.SlideMasterParts.Where(part => part.SlideMaster.SlideMasterExtensionList != null).SelectMany(part => part.SlideMaster.SlideMasterExtensionList.OfType<SlideMasterExtension>().Where(extension => extension.GetFirstChild<SlideGuideList>() != null).SelectMany(extension => extension.GetFirstChild<SlideGuideList>().OfType<ExtendedGuide>().Select(guide => new GuideModel(guide))));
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
            this.Result = Resources.PresentationRating_Guide_InvalidDescription;
        }

        /// <summary>
        /// Copies the group into a list so the count and index checks do not re-run the underlying
        /// query.
        /// </summary>
        internal static bool HasCustomGuides(IEnumerable<GuideModel> o)
        {
            var guideModels = o.ToList();
            // An empty group never counts as custom.
            if (guideModels.Count <= 0)
            {
                return false;
            }

            // Exactly two guides, horizontal first and vertical second, are treated as not custom.
            // The reverse order, or any other count, counts as custom.
            if (guideModels.Count == 2 && guideModels[0].Orientation == DocumentFormat.OpenXml.Presentation.DirectionValues.Horizontal && guideModels[1].Orientation == DocumentFormat.OpenXml.Presentation.DirectionValues.Vertical)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
