/*
 * Theme check: a presentation passes only when its first slide holds both a centered-title
 * placeholder and a subtitle placeholder. The fix resolves the add-in, looks up the libraries
 * plugin, calls its QuickTemplate method and awaits the returned task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Models;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using NLog;
using Vanara.Extensions.Reflection;
using Point = System.Windows.Point;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class ThemeRatingItem : RatingItem
    {
        public ThemeRatingItem() : base(RatingKind.Theme) { }

        protected override bool Validate(Presentation presentation, PresentationDocument document)
        {
            List<PpPlaceholderType> placeholderTypes = new List<PpPlaceholderType>
            {
                PpPlaceholderType.ppPlaceholderCenterTitle,
                PpPlaceholderType.ppPlaceholderSubtitle
            };
            List<Slide> slides = presentation.Slides.OfType<Slide>().ToList();
            // A presentation with no slides, or an empty first slide, fails.
            if (!slides.Any())
            {
                return false;
            }
            List<Shape> shapes = slides.First().Shapes.OfType<Shape>().ToList();
            if (!shapes.Any())
            {
                return false;
            }
            // Intersect yields distinct types, so the count reaches 2 only when both required
            // types appear; title, subtitle and a picture give 2.
            return shapes.Select(shape =>
            {
                try
                {
                    // Reading PlaceholderFormat can throw, as for a shape that is not a
                    // placeholder; such shapes map to the object type, which never matches.
                    return shape.PlaceholderFormat.Type;
                }
                catch (Exception)
                {
                    return PpPlaceholderType.ppPlaceholderObject;
                }
            }).Intersect(placeholderTypes).Count() == 2;
        }

        protected override async Task Solve()
        {
            // A missing plugin or a null result skips the fix.
            if(Mvx.IoCProvider.Resolve<IAddin>().GetPlugin("garriTra.Plugins.Libraries.Plugin")?.InvokeMethod<Task>("QuickTemplate", "<argument>") is { } task)
            {
                await task;
            }
        }
    }
}
