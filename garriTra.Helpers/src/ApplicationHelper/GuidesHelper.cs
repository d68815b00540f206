/*
 * Adds, removes and copies PowerPoint guides one at a time through the interop Guides collection.
 * Failures to add one guide or to remove guides are logged and rethrown, so a batch stops at the
 * first failing item and keeps the work done before it.
 */
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;

using System;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class GuidesHelper
    {
        /// <summary>
        /// PowerPoint不支持快速批量添加guides，此处封装了添加逻辑
        /// </summary>
        public static void TryAddGuides(this Guides guides, IEnumerable<Tuple<PpGuideOrientation, double>> settings)
        {
            foreach (var setting in settings)
            {
                TryAddGuide(guides, setting.Item1, setting.Item2);
            }
        }

        public static void TryAddGuide(this Guides guides, PpGuideOrientation orientation, double position)
        {
            try
            {
                // The position is truncated toward zero, so 12.7 becomes 12.
                guides.Add(orientation, (int)position);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, $"fail to add guide for {orientation}, position {position}");;
                throw;
            }
        }

        public static void RemoveGuides(this Guides guides)
        {
            try
            {
                // Deletes from the last index down to 1. The collection is 1-based and deleting
                // shifts later items, so a forward loop would skip every other guide.
                for (var i = guides.Count; i > 0; i--)
                {
                    guides[i].Delete();
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, "fail to remove guides");
                throw;
            }
        }


        /// <summary>
        /// A collection that throws ends the loop, and later collections are left untouched.
        /// </summary>
        public static void RemoveGuides(this IEnumerable<Guides> guidesList)
        {
            foreach (var guides in guidesList)
            {
                RemoveGuides(guides);
            }
        }

        /// <summary>
        /// Replaces all guides in each target with copies of this collection. The source's
        /// orientations and positions are snapshotted first, so a target that is the source itself
        /// keeps its guides.
        /// </summary>
        public static void CloneGuidesTo(this Guides guides, IEnumerable<Guides> targetGuidesList)
        {
            var guideList = guides.OfType<Guide>().Select(g => Tuple.Create(g.Orientation, g.Position)).ToList();
            foreach (var targeetGuides in targetGuidesList)
            {
                targeetGuides.RemoveGuides();
                foreach (var guide in guideList)
                {
                    // Guides are added with Add directly rather than TryAddGuide, so add failures
                    // are not logged here and the position is passed without integer truncation.
                    targeetGuides.Add(guide.Item1, guide.Item2);
                }
            }
        }
    }
}
