/*
 * Provides two PowerPoint shape operations. TryMergesShape runs a shape-merge command through the
 * built-in ribbon command and falls back to ShapeRange.MergeShapes only when that call throws.
 * ReleaseCompoundPath splits a freeform whose geometry holds several sub-paths into one shape per
 * sub-path. It copies the shape to the clipboard, rewrites the GVML drawing so each sub-path
 * becomes its own shape sized and placed to match, pastes the result into the parent's collection,
 * fits it to the original bounds and deletes the original.
 */
using System;
using System.IO;
using System.Linq;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;

namespace garriTra.Helpers.ShapesHelper
{
    public static class MergeShapesHelper
    {
        public static void TryMergesShape(this ShapeRange shapeRange, MsoMergeCmd mergeCmd, Shape primaryShape = null)
        {
            try
            {
                // https://support.microsoft.com/en-us/help/289535/how-to-perform-nested-merge-operations-only-by-using-visual-basic-for

                // mso merge shape is much more fast than custom implement
                var application = shapeRange.Application as Application;

                // 不能使用 Application.Run，因为 vsto 无法调用 activex，即使使用 PIA

                string command = null;
                // Each merge mode maps to its ribbon control id; any other value leaves command
                // null, so nothing runs.
                switch (mergeCmd)
                {
                    case MsoMergeCmd.msoMergeUnion:
                        command = "ShapesUnion";
                        break;
                    case MsoMergeCmd.msoMergeCombine:
                        command = "ShapesCombine";
                        break;
                    case MsoMergeCmd.msoMergeIntersect:
                        command = "ShapesIntersect";
                        break;
                    case MsoMergeCmd.msoMergeSubtract:
                        command = "ShapesSubtract";
                        break;
                    case MsoMergeCmd.msoMergeFragment:
                        command = "ShapesFragment";
                        break;
                }

                if (command != null && application != null)
                {
                    // Here the range only supplies the Application; the range itself is handed to
                    // PowerPoint only in the fallback below.
                    application.CommandBars.ExecuteMso(command);
                }
            }
            catch (Exception)
            {
                shapeRange.MergeShapes(mergeCmd, primaryShape);
            }
        }

        public static void ReleaseCompoundPath(Shape shape)
        {
            // The parent's Shapes collection is fetched by late-bound property access, since
            // Parent is typed as object; the split shapes are pasted into it.
            var shapes = InvokeHelper.InvokeGetProperty<Shapes>((object) shape.Parent, "Shapes", true);

            // 如果是 autoshape 就先处理一下 trigger a recalculation
            if (shape.Type == MsoShapeType.msoAutoShape)
            {
                // Adding a node at the end and removing it again leaves the outline as it was. The
                // type is read again afterwards, so the freeform test below sees the shape after
                // this edit.
                shape.Nodes.Insert(shape.Nodes.Count, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 0, 0, 0, 0, 0, 0);
                shape.Nodes.Delete(shape.Nodes.Count);
            }

            // 不是 freeform
            if (shape.Type != MsoShapeType.msoFreeform)
            {
                return;
            }

            // The bounds are saved before anything changes, so the pasted result can be fitted
            // back to them.
            var rect = PositionHelper.GetRect(shape);
            using (var inputStream = ClipboardShapeHelper.GetShapeData(ClipboardShapeHelper.GetClipboardDataObject(shape)))
            using (var outputStream = ShapeXmlHelper.ReplaceDrawingStream(inputStream, canvas =>
            {
                // 获取旧的 path
                var oldDrawingShape = canvas.GetFirstChild<DocumentFormat.OpenXml.Drawing.Shape>();
                var oldDrawingShapeProperties = oldDrawingShape.ShapeProperties;
                var oldOffset = oldDrawingShapeProperties.Transform2D.Offset;
                var offsetX = oldOffset.X.Value;
                var offsetY = oldOffset.Y.Value;
                var width = oldDrawingShapeProperties.Transform2D.Extents.Cx.Value;
                var height = oldDrawingShapeProperties.Transform2D.Extents.Cy.Value;

                // 读取旧的 path
                var geo = oldDrawingShapeProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.CustomGeometry>();
                // Without a custom geometry, the lambda returns before the old shape is removed,
                // so the drawing is pasted back unchanged.
                if (geo == null)
                {
                    return;
                }

                foreach (var geoPath in geo.PathList.Descendants<DocumentFormat.OpenXml.Drawing.Path>())
                {
                    // 计算缩放比例
                    var originalWidth = geoPath.Width.Value;
                    // Path coordinates use their own space of Width by Height units, and these
                    // ratios convert them to the shape's EMU extents. For example, an extent of
                    // 2,000,000 over a path width of 1,000 gives 2,000 EMU per path unit.
                    var scaleRatio = (double) width / originalWidth;
                    var scaleRatioY = (double) height / geoPath.Height.Value;

                    // Splits at each close command. MoreLINQ's Split drops the separator, so each
                    // list holds the drawing commands of one sub-path without the close; the close
                    // is added back to each new path whose sub-path had one.
                    var paths = geoPath.ChildElements.Split(element => element is DocumentFormat.OpenXml.Drawing.CloseShapePath).Select(enumerable => enumerable.ToList()).ToList();

                    // A deep copy with an empty path list and fresh ShapeLocks is the template
                    // cloned for each sub-path, so every new shape keeps the old shape's other
                    // properties.
                    var templateOldDrawingShape = (DocumentFormat.OpenXml.Drawing.Shape) oldDrawingShape.CloneNode(true);
                    templateOldDrawingShape.ShapeProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.CustomGeometry>().PathList.RemoveAllChildren();
                    templateOldDrawingShape.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = new DocumentFormat.OpenXml.Drawing.ShapeLocks();

                    // 分别粘贴
                    foreach (var path in paths)
                    {
                        // These points are the original geometry's own elements, so the shift
                        // below edits them in place before they are cloned into the new path.
                        var points = path.SelectMany(element => element.Descendants<DocumentFormat.OpenXml.Drawing.Point>()).ToList();

                        var xs = points.Select(point => System.Convert.ToInt32(point.X.Value)).ToList();
                        var ys = points.Select(point => System.Convert.ToInt32(point.Y.Value)).ToList();

                        // path 边界矩形
                        var xMin = xs.Min();
                        var xMax = xs.Max();
                        var yMax = ys.Max();
                        var yMin = ys.Min();

                        // Continuing the example, points with X from 200 to 600 give xMin 200 and
                        // pathWidth 400.
                        var pathWidth = xMax - xMin;
                        var pathHeight = yMax - yMin;

                        // 将路径移动到左上角
                        foreach (var point in points)
                        {
                            // Shifting by the minimum puts the sub-path's top-left at (0,0), so
                            // 200 becomes 0 and 600 becomes 400.
                            point.X.Value = ((int) (System.Convert.ToDouble(point.X.Value) - xMin)).ToString();
                            point.Y.Value = ((int) (System.Convert.ToDouble(point.Y.Value) - yMin)).ToString();
                        }

                        // 生成新的 shape
                        var newShape = (DocumentFormat.OpenXml.Drawing.Shape) templateOldDrawingShape.CloneNode(true);

                        // 修改他的（左，上）和（宽，高）
                        var newShapeProperties = newShape.ShapeProperties;

                        var newOffset = newShapeProperties.Transform2D.Offset;
                        // The offset adds the scaled minimum, here offsetX + 200 × 2,000 = offsetX
                        // + 400,000 EMU, so the piece stays where it was drawn.
                        newOffset.X.Value = (long) (offsetX + xMin * scaleRatio);
                        newOffset.Y.Value = (long) (offsetY + yMin * scaleRatioY);

                        var size = newShapeProperties.Transform2D.Extents;
                        // With the same numbers, the width is 400 × 2,000 = 800,000 EMU.
                        size.Cx.Value = (long) (pathWidth * scaleRatio);
                        size.Cy.Value = (long) (pathHeight * scaleRatioY);

                        // 先添加路径范围
                        var newPath = newShapeProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.CustomGeometry>().PathList.AppendChild(new DocumentFormat.OpenXml.Drawing.Path());

                        // 设置路径宽、高
                        newPath.Width = pathWidth;
                        newPath.Height = pathHeight;

                        foreach (var childElement in path)
                        {
                            newPath.AppendChild(childElement.CloneNode(true));
                        }

                        // The source elements are still in the original geometry, so NextSibling
                        // tells whether this sub-path was followed by a close command there.
                        if (path.Count > 0 && path[path.Count - 1].NextSibling() is DocumentFormat.OpenXml.Drawing.CloseShapePath)
                        {
                            newPath.AppendChild(new DocumentFormat.OpenXml.Drawing.CloseShapePath());
                        }

                        // 再将 shape 添加到 canvas 中
                        canvas.AppendChild(newShape);
                    }
                }
                // 移除旧的 path
                canvas.RemoveChild(oldDrawingShape);
            }))
            {
                // GVML can only be pasted to PowerPoint
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", outputStream);
                // Several pasted pieces are grouped so that RestoreRect fits them to the saved
                // bounds as one unit.
                var shapeRange = ClipboardShapeHelper.TryPaste(shapes);

                // 将合并的 path 按刚才的尺寸进行放缩
                PositionHelper.RestoreRect(shapeRange.Count > 1 ? shapeRange.Group() : shapeRange[1], rect);

                // The original shape is deleted only after the paste and resize, so it remains if
                // either of those throws.
                shape.Delete();
            }
        }
    }
}
