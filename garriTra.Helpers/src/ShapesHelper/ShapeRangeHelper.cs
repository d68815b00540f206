/*
 * Extension methods for changing z-order, grouping and ungrouping through PowerPoint COM, and
 * filtering out shapes that no longer exist. When a COM group or ungroup call throws, the matching
 * ribbon command is run on the current selection. Because shape references stop being valid after
 * grouping or ungrouping, child shape Ids are remembered first. Afterwards the view slide's shapes
 * are searched by those Ids to rebuild the window selection, which is what the methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IOE = garriTra.Helpers.ApplicationHelper;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Core = Microsoft.Office.Core;
using IOCore = garriTra.Helpers.ComHelper;
using STS = garriTra.Helpers.SelectionHelper;


namespace garriTra.Helpers.ShapesHelper
{
    public static class ShapeRangeHelper
    {
        /// <summary>
        /// Moves the shape one step per call. The forward loop stops when a step leaves the
        /// position unchanged, for example when the shape is already frontmost, so it cannot spin
        /// forever.
        /// </summary>
        public static void RestoreZOrderPosition(this Shape shape, int zOrderPosition)
        {
            if (shape.ZOrderPosition > zOrderPosition)
            {
                while (shape.ZOrderPosition > zOrderPosition)
                {
                    shape.ZOrder(MsoZOrderCmd.msoSendBackward);  
                }
            }
            else
            {
                for (int zOrderPos = shape.ZOrderPosition; zOrderPos < zOrderPosition; zOrderPos = shape.ZOrderPosition)
                {
                    shape.ZOrder(MsoZOrderCmd.msoBringForward);
                    if(zOrderPos == shape.ZOrderPosition) break;
                }
            }
        }
       
        public static ShapeRange TryGroup(this ShapeRange shapeRange) 
        {
            // Returns null when the range's `Application` is not a PowerPoint `Application`.
            var application = shapeRange.Application as Application;
            if (application == null) return null;

            var window = IOE.PresentationHelper.GetActiveWindow(
                IOCore.InvokeHelper.ParentOf<Presentation>(shapeRange));

            int? groupShapeId = null;

            try
            {
                shapeRange.Group();
                groupShapeId = shapeRange.OfType<Shape>().FirstOrDefault()?.Id;  // 调用Group 之后，shapeRange 仍存储之前的图形，需要获取Id
            }
            catch (Exception)
            {
                // 松散关系的图形，无法直接在COM组合成功
                application.CommandBars.ExecuteMso("ObjectsGroup");
            }

            // If `Group` threw, the ribbon command ran instead and no Id was captured, so the
            // method returns null.
            if (!groupShapeId.HasValue) return null;
            
            // Takes the last group on the view slide that contains the remembered child Id and
            // passes it to `TrySelect` with true. The window's current selection is returned.
            var slideShapes = IOCore.InvokeHelper.InvokeGetProperty<Shapes>(STS.SlideHelper.GetViewSlide(window), "Shapes", true);
            if (slideShapes != null)
            {
                var group = slideShapes
                            .OfType<Shape>()
                            .LastOrDefault(shape=> shape.Type == Core.MsoShapeType.msoGroup && 
                            (shape.GroupItems).OfType<Shape>().Any(child=>child.Id == groupShapeId));
                if (group != null) STS.ShapeRangeHelper.TrySelect(group, true); 
            }
            return window.Selection.ShapeRange;
        }

        /// <summary>
        /// 取消组合
        /// </summary>
        /// <param name="shapeRange"></param>
        public static ShapeRange TryUnGroup(this ShapeRange shapeRange)
        {
            // Returns null when the range's `Application` is not a PowerPoint `Application`.
            var application = shapeRange.Application as Application;
            if (application == null) return null;

            var window = IOE.PresentationHelper.GetActiveWindow(
                IOCore.InvokeHelper.ParentOf<Presentation>(shapeRange));

            var ids = new List<int>();
            try
            {
                var shapes = shapeRange.OfType<Shape>();
                // In the autoshape case, the Ids of the non-group shapes are used to find the
                // slide groups that contain them. `ids` is then replaced by every child Id of
                // those groups, and each of those groups is ungrouped.
                if(shapeRange.Type == MsoShapeType.msoAutoShape)
                {
                    ids = shapes.Where(shape => shape.Type != MsoShapeType.msoGroup)
                                    .Select(shape => shape.Id).ToList();
                    // 当前页面图形需要重新集合处理，因为 Ungroup 之后图形不再有效
                    var slideShapes = IOCore.InvokeHelper
                        .InvokeGetProperty<Shapes>(STS.SlideHelper.GetViewSlide(window), "Shapes", true)
                        ?.OfType<Shape>()
                        .Where(shape => shape.Type == MsoShapeType.msoGroup &&
                            (shape.GroupItems).OfType<Shape>().Any(child => ids.Contains(child.Id)))
                        .ToList();              

                    ids = slideShapes
                        ?.SelectMany(shape => shape.GroupItems.OfType<Shape>().Select(child => child.Id))
                        .ToList();

                    slideShapes?.ForEach(shape => shape.Ungroup());
                }
                else
                {
                    // Otherwise, the child Ids of the group members are collected before
                    // `Ungroup`, because the group objects are invalid afterwards.
                    ids = shapes
                    .Where(shape => shape.Type == MsoShapeType.msoGroup)
                    .SelectMany(shape => shape.GroupItems.OfType<Shape>().Select(child => child.Id))
                    .ToList();
                    shapeRange.Ungroup();
                }
            }
            catch (Exception)
            {
                // `ids` keeps any values collected before the exception.
                application.CommandBars.ExecuteMso("ObjectsUngroup");
            }

            // No collected Ids, for example when the exception came before any were gathered,
            // gives null.
            if (ids == null || ids.Count == 0) return null;
            // Each shape on the view slide whose Id was collected, and each group that still
            // contains such an Id, is passed to `TrySelect` with false.
            IOCore.InvokeHelper
                .InvokeGetProperty<Shapes>(STS.SlideHelper.GetViewSlide(window), "Shapes", true)
                .OfType<Shape>()
                .Where(shape => (shape.Type != MsoShapeType.msoGroup && ids.Contains(shape.Id)) || 
                    (shape.Type == MsoShapeType.msoGroup &&
                    (shape.GroupItems).OfType<Shape>().Any(child => ids.Contains(child.Id))))
                .ToList()
                .ForEach(shape=> STS.ShapeRangeHelper.TrySelect(shape, false));
              

            return window.Selection.ShapeRange;
        }


        public static void UnGroupAll(this ShapeRange shapeRange)
        {
            // Walks from `Count` down to 1. COM collections are 1-based. Each ungrouped result is
            // passed back in recursively so nested groups are flattened too. Any failure on a
            // single shape is ignored and the loop continues.
            for (var i = shapeRange.Count; i > 0; i--)
            {
                try
                {
                    var shape = shapeRange[i];
                    if (shape.Type != MsoShapeType.msoGroup) continue;
                    UnGroupAll(shape.Ungroup());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns a new list, in the same order, of the shapes whose `HasTag` call does not throw.
        /// Null or empty input gives an empty list.
        /// </summary>
        public static List<Shape> GetExistsShapes(this List<Shape> shapes)
        {
            var result = new List<Shape>();
            if (shapes != null && shapes.Count > 0)
            {
                foreach (var shape in shapes)
                {
                    try
                    {
                        TagsHelper.HasTag(shape, string.Empty, null);  // 该操作会验证图形是否有效，验证过程是 lazy 的
                        result.Add(shape);
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }
            return result;
        }
    }
}
