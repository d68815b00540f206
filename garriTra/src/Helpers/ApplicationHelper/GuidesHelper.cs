/*
 * Extension methods for PowerPoint guide collections. They add guides from orientation and
 * position pairs, delete every guide in one or many collections, and copy one collection's guides
 * onto others. Add and delete failures are logged and then rethrown, so callers still see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.BaseHelpers;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using Guide = Microsoft.Office.Interop.PowerPoint.Guide;
using Guides = Microsoft.Office.Interop.PowerPoint.Guides;

namespace garriTra.Helpers.ApplicationHelper;

public static class GuidesHelper
{
    #region 基础操作
    /// <summary>
    ///     尝试添加参考线
    /// </summary>
    public static void TryAddGuides(this Guides guides, 
        IEnumerable<Tuple<PpGuideOrientation, double>> settings)
    {
        // TryAddGuide rethrows, so the first failing setting ends the loop and the later settings
        // are not added.
        foreach (var (orientation, position) in settings)
        {
            guides.TryAddGuide(orientation, position);
        }
    }
    
    /// <summary>
    ///     尝试添加参考线
    /// </summary>
    public static void TryAddGuide(this Guides guides, PpGuideOrientation orientation, double position)
    {
        try
        {
            // The position is truncated to a whole number before it is added; for example, 120.7
            // becomes 120.
            guides.Add(orientation, (int)position);
        }
        catch (Exception ex)
        {
            LoggingHelper.LogManager.Instance.Resolve<Microsoft.Extensions.Logging.ILogger>()
                .LogInformation(ex,
                    string.Format(DalveDex.Resources._6dfb52a0_53c2_8003_7ebf_Orientation_, orientation, position));
            throw;
        }
    }

    /// <summary>
    ///     移除（当前对象）所有参考线
    /// </summary>
    public static void RemoveGuides(this Guides guides)
    {
        try
        {
            // Deletes run from the last index down to 1, because the collection is 1-based and
            // each delete shifts the later items forward.
            for (var i = guides.Count; i > 0; i--) guides[i].Delete();
        }
        catch (Exception ex)
        {
            LoggingHelper.LogManager.Instance.Resolve<Microsoft.Extensions.Logging.ILogger>()
                .LogInformation(ex, 
                    DalveDex.Resources.MethodRemoveParameterFail);
            throw;
        }
    }

    /// <summary>
    ///     从所有目标移除参考线
    /// </summary>
    public static void RemoveGuides(this IEnumerable<Guides> guidesList)
    {
        foreach (var guides in guidesList) guides.RemoveGuides();
    }

    /// <summary>
    ///     克隆参考线到目标参考线
    /// </summary>
    public static void CloneGuidesTo(this Guides guides, IEnumerable<Guides> targetGuidesList)
    {
        // Orientations and positions are copied into a list before any target is cleared, so the
        // source guides survive even if the source is among the targets.
        var guideList = guides.OfType<Guide>().Select(g => Tuple.Create(g.Orientation, g.Position)).ToList();
        foreach (var target in targetGuidesList)
        {
            target.RemoveGuides();
            // Positions are passed on unchanged here, unlike TryAddGuide, and failures are neither
            // logged nor caught.
            foreach (var guide in guideList) target.Add(guide.Item1, guide.Item2);
        }
    }
    #endregion
}
