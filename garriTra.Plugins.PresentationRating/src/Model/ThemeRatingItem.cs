/*
 * A rating check that passes only when the first slide holds both a center-title and a subtitle
 * placeholder. A presentation without slides, or one whose first slide has no shapes, fails. On
 * failure it sets a localized explanation. Its solve action navigates to the configured address,
 * adding the theme content kind as the type query parameter.
 */
using System.Collections.Generic;
using System.Linq;
using garriTra.Models.Session.Content;
using garriTra.Plugins.PresentationRating.Properties;
using garriTra.Theme.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using DocumentFormat.OpenXml.Packaging;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class ThemeRatingItem : RatingItem
    {
        public ThemeRatingItem(string title, int iconNumber, string mvxAddress)
            : base(title, iconNumber, mvxAddress)
        {
        }

        protected override bool Validate(Presentation presentation, PresentationDocument document)
        {
            var expectedPlaceholders = new List<PpPlaceholderType>
            {
                PpPlaceholderType.ppPlaceholderCenterTitle,
                PpPlaceholderType.ppPlaceholderSubtitle
            };

            // The slides are listed once, so the emptiness check and First read the same snapshot.
            var slides = presentation.Slides.OfType<Slide>().ToList();
            if (!slides.Any())
            {
                return false;
            }

            var shapes = slides.First().Shapes.OfType<Shape>().ToList();
            if (!shapes.Any())
            {
                return false;
            }

            // A shape whose placeholder type can't be read is counted as the object placeholder
            // type, which is not expected. Intersect drops duplicates, so a count of 2 means both
            // expected types appear. For example, two subtitles and no center title give 1 and
            // fail.
            return shapes.Select(shape =>
                {
                    try
                    {
                        return shape.PlaceholderFormat.Type;
                    }
                    catch
                    {
                        return PpPlaceholderType.ppPlaceholderObject;
                    }
                }).Intersect(expectedPlaceholders).Count() == 2;
        }

        protected override async void Solve()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate($"lornerix://{MvxAddress}/?type={ContentKind.Theme}");
        }

        protected override void HandleIfValid()
        {
        }

        /// <summary>
        /// Only a failed check writes Result; a passing one leaves it unchanged.
        /// </summary>
        protected override void HandleIfInvalid()
        {
            Result = Resources.PresentationRating_Theme_InvalidDescription;
        }
    }
}
