/*
 * Extension methods for PowerPoint interop shapes: they move a shape one step at a time in
 * z-order, group or ungroup a range and then reselect the result, ungroup every group in a range,
 * and filter a list down to shapes that still respond. Grouping and ungrouping record shape Ids
 * before the operation. Afterwards those Ids are matched against the shapes read through the first
 * window's "View.Slide.Master.Shapes" path, and whatever ends up selected in that window is
 * returned. Failures of the group calls are caught and answered by running the "Message"
 * command-bar control.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using garriTra.Helpers.ComHelper;
using Vanara.Extensions.Reflection;
using System;
using System.Collections.Generic;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;
using MsoZOrderCmd = Microsoft.Office.Core.MsoZOrderCmd;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Helpers.ShapesHelper {
    public static class ShapeRangeHelper {

        /// <summary>
        /// 通过 Shape.ZOrderPosition 还原 Shape 的初始位置（Z 轴顺序）
        /// </summary>
        public static void RestoreZOrderPosition(this Shape shape, int zOrderPosition)
        {
            // ZOrderPosition is reread on every loop, and each command moves the shape one step;
            // going from 5 to 2 takes three SendBackward calls.
            if (shape.ZOrderPosition > zOrderPosition)
            {
                while (shape.ZOrderPosition > zOrderPosition)
                {
                    shape.ZOrder(MsoZOrderCmd.msoSendBackward);
                }
            }
            else
            {
                // The forward loop keeps the previous position so it can stop when a BringForward
                // leaves the position unchanged, for example when the shape is already topmost.
                var currentPosition = shape.ZOrderPosition;
                while (currentPosition < zOrderPosition)
                {
                    shape.ZOrder(MsoZOrderCmd.msoBringForward);
                    if (currentPosition == shape.ZOrderPosition)//已经放置在后面的上层，到达此处表示无法继续Bring Forward了
                    {
                        break;
                    }

                    currentPosition = shape.ZOrderPosition;
                }
            }
        }

        /// <summary>
        /// 将 ShapeRange 中的对象进行组合
        /// </summary>
        public static ShapeRange TryGroup(this ShapeRange shapeRange) {
            // If the Application cannot be cast, nothing is grouped and null is returned.
            var app = shapeRange.Application as Application;
            if (app == null)
                return null;
            var pp = shapeRange.ParentOf<Presentation>();
            var activeWindow = pp?.Windows[1];
            int? id = null;
            try {
                // The first shape's Id is captured before Group so the new group can be found
                // again as the group holding a child with that Id. If Group throws after this line
                // has run, the search below still happens.
                id = shapeRange.OfType<Shape>().FirstOrDefault()?.Id;
                shapeRange.Group();
            } catch (Exception) {
                app.CommandBars.ExecuteMso("Message");
            }

            if (id == null)
                return null;

            var shapes = activeWindow?.GetPropertyValue<Shapes>("View.Slide.Master.Shapes");
            // LastOrDefault picks the last matching group in the master shapes collection.
            var masterPicture = shapes?.OfType<Shape>().LastOrDefault(shape => shape.Type == MsoShapeType.msoGroup && shape.GroupItems.OfType<Shape>().Any(child => child.Id == id));
            masterPicture?.Select(MsoTriState.msoTrue);
            try {
                // Any exception while reading the window selection yields null.
                return activeWindow?.Selection?.ShapeRange;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 取消组合 ShapeRange 中的对象
        /// </summary>
        public static ShapeRange TryUnGroup(this ShapeRange shapeRange)
        {
            var app = shapeRange.Application as Application;
            if (app == null)
                return null;
            var pp = shapeRange.ParentOf<Presentation>();
            var activeWindow = pp?.Windows[1];
            List<int> ids = new List<int>();
            try
            {
                var shapes = shapeRange.OfType<Shape>();
                // For this branch, Ids of the range's non-group shapes are used to find the master
                // groups that contain them. The ids list is then replaced by the Ids of all
                // children of those groups before they are ungrouped.
                if (shapeRange.Type== MsoShapeType.msoAutoShape)//母版下的组合对象 需要先取消真正的母版图片组合
                {
                    ids = shapes.Where(shape => shape.Type != MsoShapeType.msoGroup).Select(shape => shape.Id).ToList();
                    var masterPicture = activeWindow?.GetPropertyValue<Shapes>("View.Slide.Master.Shapes")?.OfType<Shape>().Where(shape => shape.Type == MsoShapeType.msoGroup && shape.GroupItems.OfType<Shape>().Any(child => ids.Contains(child.Id))).ToList();
                    // With no window, masterPicture is null, so ids becomes null and the method
                    // returns null below.
                    ids = masterPicture?.SelectMany(shape => shape.GroupItems.OfType<Shape>().Select(child => child.Id)).ToList();
                    masterPicture?.ForEach(shape => shape.Ungroup());
                }
                else
                {
                    // Child Ids are collected from every group in the range before the range is
                    // ungrouped.
                    ids = shapes.Where(shape => shape.Type == MsoShapeType.msoGroup).SelectMany(shape => shape.GroupItems.OfType<Shape>().Select(child => child.Id)).ToList();
                    shapeRange.Ungroup();
                }
            }
            catch (Exception)
            {
                app.CommandBars.ExecuteMso("Message");
            }

            if (ids == null||ids.Count==0)
                return null;

            var shapes1 = activeWindow?.GetPropertyValue<Shapes>("View.Slide.Master.Shapes");
            // Select with msoFalse adds to the current selection rather than replacing it. This
            // lets every matching shape end up selected: each loose shape with a recorded Id and
            // each group still containing one.
            shapes1?.OfType<Shape>().Where(shape => (shape.Type != MsoShapeType.msoGroup && ids.Contains(shape.Id)) || (shape.Type == MsoShapeType.msoGroup && shape.GroupItems.OfType<Shape>().Any(child => ids.Contains(child.Id)))).ToList().ForEach(shape => shape.Select(MsoTriState.msoFalse));

            return activeWindow?.Selection.ShapeRange;
        }

        /// <summary>
        /// ShapeRange中的所有组合对象
        /// </summary>
        public static void UnGroupAll(this ShapeRange shapeRange) {
            // COM ranges are 1-based, so i runs from Count down to 1. An exception on one item is
            // swallowed so the remaining items are still processed.
            for (var i = shapeRange.Count; i > 0; i--)
            {//先找出所有组合对象，然后对每一个组合对象分别取消组合
                try {
                    var shape = shapeRange[i];
                    if (shape.Type != MsoShapeType.msoGroup)
                        continue;
                    shape.Ungroup();
                } catch (Exception) {
                }
            }
        }

        /// <summary>
        /// List<Shape> 存在的所有对象（释放对象无法访问）
        /// </summary>
        public static List<Shape> GetExistsShapes(this List<Shape> shapes) {
            var result = new List<Shape>();
            // Null or empty input gives a new empty list.
            if (shapes == null || shapes.Count <= 0)
                return result;
            foreach (var shape in shapes) {
                try {
                    //访问一个属性验证shape是否可用
                    shape.SetPropertyValue(string.Empty, String.Empty);
                    result.Add(shape);
                } catch (Exception) {
                }
            }
            return result;
        }
    }
}
