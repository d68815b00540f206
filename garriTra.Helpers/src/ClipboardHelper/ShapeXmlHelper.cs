/*
 * Builds PowerPoint shapes by rewriting the drawing XML inside a zip package that PowerPoint uses
 * for shape clipboard data, then pasting the result. The insert methods start from a template
 * package embedded as a resource. The replace methods either start from that template or copy the
 * current selection to get its package. In both cases a ReplaceDrawingStream overload finds the
 * drawing part, hands its shape tree or locked canvas to a callback that swaps in the new geometry
 * or group, and saves a new zip stream. That stream is put on the clipboard and pasted into the
 * host's Shapes, and the pasted range is repositioned, reordered and copied again.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.LockedCanvas;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.PowerPointAppHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Logger;
using Ionic.Crc;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml;
using Drawing = DocumentFormat.OpenXml.Drawing;
using Presentation = DocumentFormat.OpenXml.Presentation;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ShapeXmlHelper
    {
        /// <summary>
        /// ReplaceDrawingStream tries drawing1.xml first and falls back to drawingEx.xml;
        /// EditDrawingStream reads only drawingEx.xml.
        /// </summary>
        public const string DrawingEntryFileName = "clipboard/drawings/drawing1.xml";
        public const string DrawingExEntryFileName = "clipboard/drawings/drawingEx.xml";

        public const string PGroupShapeTypeName = "p:grpSp";
        public const string AGroupShapeTypeName = "a:grpSp";

        /// <summary>
        /// These are prefixed root-element names as returned by GetShapeTypeName, and
        /// ReplaceDrawingStream uses them to choose the OpenXml class that parses the xml.
        /// </summary>
        public const string PShapeTypeName = "p:sp";
        public const string AShapeTypeName = "a:sp";

        /// <summary>
        /// 插入图标
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="shapeXml"></param>
        /// <returns></returns>
        public static PowerPoint.ShapeRange InsertIcon(object slide, string shapeXml)
        {
            // Only a slide or master can take the paste; anything else gives null before the
            // clipboard is touched.
            if (!SlideHelper.ViewSlideHelper.IsSlideOrMaster(slide))
            {
                return null;
            }
            // In the embedded template package, every sp element is resized and given the icon's
            // custom geometry. A null result means parsing or rewriting failed and was logged.
            using (var memoryStream = ReplaceDrawingStream(new MemoryStream(Properties.Resources.ShapeZip), shapeXml))
            {
                if (memoryStream == null)
                {
                    return null;
                }
                // The rewritten package goes on the clipboard, so whatever the user had copied is
                // overwritten.
                ClipboardGeneralHelper.SetClipboardData(DataFormat.Svg, memoryStream);
                // Shapes is read through late binding because slide is typed as object and may be
                // either a slide or a master.
                var shapes = InvokeHelper.InvokeGetProperty<PowerPoint.Shapes>(slide, "Shapes", true);
                if (shapes == null)
                {
                    return null;
                }
                var shapeRange = ClipboardShapeHelper.TryPaste(shapes);
                // Align with msoTrue aligns relative to the slide, so these two calls center the
                // pasted icon horizontally and vertically on it.
                shapeRange.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                shapeRange.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
                // Copying the result leaves the final shape on the clipboard instead of the raw
                // template package.
                ClipboardShapeHelper.TryCopy(shapeRange);
                return shapeRange;
            }
        }

        /// <summary>
        /// 替换图标
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="shapeXml"></param>
        /// <returns></returns>
        public static PowerPoint.ShapeRange ReplaceIcon(this PowerPoint.Selection selection, string shapeXml)
        {
            // The second argument is false here and true at the group check below; the code
            // compares the first Id of the two results to tell whether they differ.
            var shapeRange = SelectionHelper.ShapeRangeHelper.GetSelectedShapeRange(selection, false);
            if (shapeRange == null)
            {
                return null;
            }
            // This stays null unless the group check below finds other shapes. It then maps each
            // child's Id to its temporary name and limits which sp elements get rewritten.
            Dictionary<int, string> shapeIdNames = null;

            // The host's Shapes collection is fetched now, because the original range is deleted
            // before the paste.
            var shapes = InvokeHelper.InvokeGetProperty<PowerPoint.Shapes>(shapeRange.Parent, "Shapes", true);
            var shapeConfigs = shapeRange.Cast<PowerPoint.Shape>().ToList().Select(shape =>
            {
                // A random 15-character prefix makes each name unique, so each shape can be found
                // again by name after the paste. The restore further down removes exactly those 15
                // characters to give back the original name.
                var newShapeName = RandomStringHelper.RandomString(15) + shape.Name;
                shape.Name = newShapeName;
                // The center, z-order and prefixed name are kept for each shape. After the paste,
                // each new shape is matched by name and centered where the old one was, whatever
                // its new size.
                var config = new
                {
                    Name = newShapeName,
                    ZOrderPosition = shape.ZOrderPosition,
                    CenterY = shape.Top + shape.Height / 2,
                    CenterX = shape.Left + shape.Width / 2,
                };
                // Only this Shape wrapper is released here; the range itself is released near the
                // end.
                Marshal.ReleaseComObject(shape);
                return config;
            }).ToList();
            System.Windows.Forms.IDataObject oleData = null;
            if (shapeRange.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                var groupShapeRange = SelectionHelper.ShapeRangeHelper.GetSelectedShapeRange(selection, true);
                if (groupShapeRange != null)
                {
                    // Different first Ids mean the second call returned shapes other than the
                    // top-level group, so only those children are tagged and targeted.
                    if (!string.Equals(groupShapeRange[1].Id, shapeRange[1].Id))
                    {
                        var shapes1 = groupShapeRange.Cast<PowerPoint.Shape>().ToList();
                        shapeIdNames = shapes1.Select(shape =>
                        {
                            // This uses the same 15-character prefix scheme as above; after the
                            // paste, the prefix is stripped from the matching group items.
                            var newShapeName = RandomStringHelper.RandomString(15) + shape.Name;
                            shape.Name = newShapeName;
                            return new
                            {
                                shape.Id,
                                Title = newShapeName,
                            };
                        }).ToDictionary(arg => arg.Id, arg => arg.Title);
                    }
                }
            }

            // Copying the selection yields a data object whose shape stream is the package that
            // ReplaceDrawingStream edits.
            oleData = ClipboardShapeHelper.GetClipboardDataObject(shapeRange);
            if (oleData == null)
            {
                return null;
            }
            // autoRename is false so the rewritten sp elements keep the prefixed names used for
            // matching. shapeIds, when set, limits rewriting to sp elements whose drawing Id is
            // among the tagged children's Ids.
            using (var shapeStream = ReplaceDrawingStream((MemoryStream)ClipboardShapeHelper.GetShapeData(oleData), shapeXml, autoRename: false, shapeIds: shapeIdNames?.Keys))
            {
                if (shapeStream == null)
                {
                    return null;
                }
                ClipboardGeneralHelper.SetClipboardData(DataFormat.Svg, shapeStream);
            }
            // The originals are deleted only after the new package is on the clipboard; if
            // rewriting returned null, the method has already returned.
            shapeRange.Delete();

            // Selecting the pasted range makes selection.ShapeRange refer to the new shapes.
            ClipboardShapeHelper.TryPaste(shapes).Select(MsoTriState.msoTrue);
            var shapeRange1 = selection.ShapeRange;
            var shapeList = shapeRange1.Cast<PowerPoint.Shape>().ToList();
            // Names, positions and z-order are restored only when the paste returned as many
            // shapes as were recorded.
            if (shapeList.Count == shapeConfigs.Count)
            {
                // Select with msoTrue replaces the selection with the first shape, and each later
                // Select with msoFalse adds to it, so the whole new set ends up selected.
                shapeList[0].Select(MsoTriState.msoTrue);
                foreach (var config in shapeConfigs)
                {
                    var shape = shapeList.FirstOrDefault(item => item?.Name == config.Name);
                    if (shape != null)
                    {
                        ShapesHelper.ShapeRangeHelper.RestoreZOrderPostion(shape, config.ZOrderPosition);
                        // Example: an old Left of 100 and Width of 50 give CenterX 125. A new
                        // Width of 80 then puts Left at 125 - 40 = 85, keeping the center.
                        shape.Left = config.CenterX - shape.Width / 2;
                        shape.Top = config.CenterY - shape.Height / 2;
                        // Substring(15) drops the random prefix and gives back the name the shape
                        // had before tagging.
                        shape.Name = config.Name.Substring(15);
                        shape.Select(MsoTriState.msoFalse);
                    }
                }
                if (shapeIdNames != null)
                {
                    // Children of the first pasted shape are picked by the prefixed names stored
                    // in shapeIdNames.
                    var groupItems = shapeList.FirstOrDefault()?.GroupItems.Cast<PowerPoint.Shape>().Where(shape => shapeIdNames.Values.Contains(shape.Name)).ToList();
                    if (groupItems != null)
                    {
                        groupItems.FirstOrDefault()?.Select(MsoTriState.msoTrue);
                        foreach (PowerPoint.Shape shape in groupItems)
                        {
                            shape.Name = shape.Name.Substring(15);
                            shape.Select(MsoTriState.msoFalse);
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
            Marshal.ReleaseComObject(shapeRange);
            // The final range is copied so the clipboard holds the result.
            ClipboardShapeHelper.TryCopy(shapeRange1);
            return shapeRange1;
        }

        /// <summary>
        /// 插入图形（组）
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="shapeXml"></param>
        /// <param name="handleGroupShape"></param>
        /// <returns></returns>
        public static PowerPoint.ShapeRange InsertGroupShape(object slide, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            if (!SlideHelper.ViewSlideHelper.IsSlideOrMaster(slide))
            {
                return null;
            }
            using (var shapeStream = new MemoryStream(Properties.Resources.ShapeZip))
            using (var memoryStream = ReplaceDrawingStream(shapeStream, shapeXml, handleGroupShape))
            {
                if (memoryStream == null)
                {
                    return null;
                }
                ClipboardGeneralHelper.SetClipboardData(DataFormat.Svg, memoryStream);
                var shapes = InvokeHelper.InvokeGetProperty<PowerPoint.Shapes>(slide, "Shapes", true);
                return shapes == null ? null : ClipboardShapeHelper.TryPaste(shapes);
            }
        }

        /// <summary>
        /// 替换图形（组）
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="shapeXml"></param>
        /// <param name="handleGroupShape"></param>
        /// <returns></returns>
        public static PowerPoint.ShapeRange ReplaceGroupShape(this PowerPoint.Selection selection, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            // Only a single selected shape can be replaced; an empty or multi-shape selection
            // returns null.
            var shapeRange = SelectionHelper.ShapeRangeHelper.GetSelectedShapeRange(selection, false);
            if (shapeRange == null || shapeRange.Count != 1)
            {
                return null;
            }
            object shapeHost = shapeRange.Parent;
            var shape = shapeRange[1];
            // The box and z-order are taken before deletion. The new group is later fitted into
            // that box and put back at the same stacking position.
            var rect = PositionHelper.GetRect(shape);
            int zIndex = shape.ZOrderPosition;
            // The package is built from the embedded template rather than from the selection's own
            // clipboard data, so nothing from the old shape's XML is carried over.
            using (var shapeStream1 = new MemoryStream(Properties.Resources.ShapeZip))
            using (var shapeStream = ReplaceGroupShapeDrawingStream(shapeStream1, shapeXml, handleGroupShape))
            {
                if (shapeStream == null)
                {
                    return null;
                }
                // Shapes is read from the stored host before the original range is deleted.
                var shapes = InvokeHelper.InvokeGetProperty<PowerPoint.Shapes>(shapeHost, "Shapes", true);
                ClipboardGeneralHelper.SetClipboardData(DataFormat.Svg, shapeStream);
                shapeRange.Delete();
                var shapeRange1 = ClipboardShapeHelper.TryPaste(shapes);
                var shape1 = shapeRange1[1];
                var rect1 = PositionHelper.GetRect(shape1);
                // GetStretchRect with UniformToRect takes the pasted size and the old rectangle,
                // and its result is applied to the new shape.
                var stretchRect = StretchHelper.GetStretchRect(rect1.Size, rect, ImageHelper.Stretch.UniformToRect);
                PositionHelper.RestoreRect(shape1, stretchRect);
                ShapesHelper.ShapeRangeHelper.RestoreZOrderPostion(shape1, zIndex);
                return shapeRange1;
            }
        }

        /// <summary>
        /// 将图形（组）插入到页面中心
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="shapeXml"></param>
        /// <param name="tagKey"></param>
        /// <param name="tagValue"></param>
        /// <param name="handleGroupShape"></param>
        /// <returns></returns>
        public static PowerPoint.Shape InsertGroupShapeToSlideCenter(object slide, string shapeXml, string tagKey, string tagValue, Action<GroupShape> handleGroupShape)
        {
            // The slide size, together with the group's offset and extents, expresses the group's
            // box as fractions of a 16:9 canvas and maps those fractions onto this slide.
            var slideSize = SlideSizeHelper.GetSlideSize(slide);
            var slideWidth = slideSize.Width;
            var slideHeight = slideSize.Height;

            var transformGroup = new GroupShape(shapeXml).VisualGroupShapeProperties.TransformGroup;
            //排除有偏移的长宽
            var offset = transformGroup.Offset;//EMU的12192000*6858000
            var extents = transformGroup.Extents;
            // Example: an Offset X of 1219200 and a Cx of 6096000 give a = 0.1 and c = 0.5, so
            // pointR = 0.4 is the share of the width to the right of the box.
            double a = offset.X.Value / 12192000d,
                b = offset.Y.Value / 6858000d,
                c = extents.Cx.Value / 12192000d,
                d = extents.Cy.Value / 6858000d,
                pointR = 1 - a - c,  //右边距百分比
                pointB = 1 - b - d;  //底边距百分比
            // The fractions come from the unmodified xml, even though handleGroupShape may change
            // the group during the insert.
            var insertedRange = InsertGroupShape(slide, shapeXml, handleGroupShape);
            if (insertedRange == null)
            {
                return null;
            }
            var shape = insertedRange[1];
            // The name and tag are set only when both key and value are non-blank; the value
            // serves as both the name and the tag value.
            if (!string.IsNullOrWhiteSpace(tagKey) && !string.IsNullOrWhiteSpace(tagValue))
            {
                shape.Name = tagValue;
                shape.Tags.Add(tagKey, tagValue);
            }
            // The aspect ratio is locked before resizing, so setting one dimension scales the
            // other.
            shape.LockAspectRatio = MsoTriState.msoTrue;

            double offsetX = slideWidth * a,
                offsetY = slideHeight * b,
                realWidth = slideWidth * c,
                realHeight = slideHeight * d;
            // On slides wider than 16:9, the height is fitted to the target box and the width
            // follows. Otherwise the width is fitted; on a 4:3 slide, for example, the width
            // becomes slideWidth × c.
            if (slideWidth / slideHeight > 16d / 9d)
            {
                shape.Height = (float)realHeight;
            }
            else
            {
                shape.Width = (float)realWidth;
            }
            // The anchor comes from the smallest of the left margin, the right margin and 0.02. If
            // both margins are at least 0.02, 0.02 wins and the shape is centered in the target
            // box (0.5). A smaller left margin pins it left (0), and a smaller right margin pins
            // it right (1). Equal small margins favour the left, since a is checked first.
            var leftPosWeight = new[] { a, pointR, 0.02 }.Min();
            var leftPos = leftPosWeight.Equals(0.02) ? 0.5 : leftPosWeight.Equals(a) ? 0 : 1;
            var topPosWeight = new[] { b, pointB, 0.02 }.Min();
            // The same rule applies vertically, using b and pointB.
            var topPos = topPosWeight.Equals(0.02) ? 0.5 : topPosWeight.Equals(b) ? 0 : 1;
            // Example: with realWidth 480, shape.Width 400 and leftPos 0.5, Left = offsetX + 40.
            shape.Left = (float)(offsetX + (realWidth - shape.Width) * leftPos);
            shape.Top = (float)(offsetY + (realHeight - shape.Height) * topPos);
            // The inserted shape is copied so the clipboard holds it.
            ClipboardShapeHelper.TryCopy(shape);
            return shape;
        }

        /// <summary>
        /// 替换一个画布的内容
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="shapeXml"></param>
        /// <param name="handleGroupShape"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MemoryStream ReplaceDrawingStream(MemoryStream stream, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            // Parse and callback errors, including malformed xml, are logged and turn into null
            // instead of propagating.
            try
            {
                var groupShape = new GroupShape(shapeXml);
                // The callback edits the group once, before cloning, so every replacement carries
                // the same edits.
                handleGroupShape?.Invoke(groupShape);
                return ReplaceDrawingStream(stream, canvas =>
                {
                    // Each Drawing.Shape found in the canvas is replaced by a deep clone of the
                    // group.
                    var shapes = canvas.Descendants<Shape>();
                    foreach (var oldShape in shapes)
                    {
                        canvas.ReplaceChild(groupShape.CloneNode(true), oldShape);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.Error("访问PPT剪贴板时（GroupShape）发生错误 ", false);
                return null;
            }
        }

        /// <summary>
        /// 替换一个画布的内容
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="shapeXml"></param>
        /// <param name="handleGroupShape"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MemoryStream ReplaceGroupShapeDrawingStream(MemoryStream stream, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            // This follows the same steps as the GroupShape overload of ReplaceDrawingStream:
            // parse, let the callback edit, and replace each Shape in the canvas with a deep
            // clone. Failures are logged and return null.
            try
            {
                var groupShape = new GroupShape(shapeXml);
                handleGroupShape?.Invoke(groupShape);
                return ReplaceDrawingStream(stream, canvas =>
                {
                    var shapes = canvas.Descendants<Shape>();
                    foreach (var oldShape in shapes)
                    {
                        canvas.ReplaceChild(groupShape.CloneNode(true), oldShape);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.Error("访问PPT剪贴板时（GroupShape）发生错误 ", false);
                return null;
            }
        }

        /// <summary>
        /// 替换一个画布的内容
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="shapeXml"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MemoryStream ReplaceDrawingStream(MemoryStream stream, string shapeXml, bool autoRename = true, IEnumerable<int> shapeIds = null)
        {
            // Any exception is logged and gives null. This covers an unknown root name as well as
            // missing properties reached through dynamic.
            try
            {
                // dynamic lets the same code read ShapeProperties from both the Drawing and the
                // Presentation shape classes.
                dynamic shape;
                switch (GetShapeTypeName(shapeXml))
                {
                    case AShapeTypeName:
                        shape = new Drawing.Shape(shapeXml);
                        break;
                    case PShapeTypeName:
                        shape = new Presentation.Shape(shapeXml);
                        break;
                    default:
                        throw new Exception("不是有效的图形(GroupShape)");
                }
                if (shape == null)
                {
                    throw new Exception("不是有效的图形(GroupShape)");
                }
                // The icon's extents give the size used for fitting, and its CustomGeometry is
                // what each target receives.
                var shapeProperties = shape.ShapeProperties;
                var shapeExtents = shapeProperties.Transform2D.Extents;
                var shapeCx = shapeExtents.Cx.Value;
                var shapeCy = shapeExtents.Cy.Value;
                var shapeGeometry = shapeProperties.GetFirstChild<CustomGeometry>();
                return ReplaceDrawingStream(stream, canvas =>
                {
                    // Targets are elements whose local name is sp. With shapeIds given,
                    // only those with a matching drawing Id are kept.
                    var lockedShapes = canvas.Descendants().Where(s => s.LocalName == "sp")
                                                .Where(s => shapeIds == null || shapeIds.Contains((int)((dynamic)s).NonVisualShapeProperties.NonVisualDrawingProperties.Id.Value)).ToList();
                    // Each target is reached through dynamic, so an element without these
                    // properties throws at runtime.
                    foreach (dynamic lockedShape in lockedShapes)
                    {
                        var lockedProperties = lockedShape.ShapeProperties;
                        var transform = lockedProperties.Transform2D;
                        var lockedCx = transform.Extents.Cx.Value;
                        var lockedCy = transform.Extents.Cy.Value;
                        var lockedX = transform.Offset.X.Value;
                        var lockedY = transform.Offset.Y.Value;
                        // The icon's size is fitted into the target's old offset and extents with
                        // UniformToRect, and the result is truncated to integer EMU.
                        var rect = StretchHelper.GetStretchRect(new Size(shapeCx, shapeCy), new Rect(lockedX, lockedY, lockedCx, lockedCy), ImageHelper.Stretch.UniformToRect);
                        transform.Offset.X.Value = (int)rect.X;
                        transform.Offset.Y.Value = (int)rect.Y;
                        transform.Extents.Cx.Value = (int)rect.Width;
                        transform.Extents.Cy.Value = (int)rect.Height;
                        // A target's custom geometry and its preset geometry are each replaced by
                        // a clone of the icon's custom geometry.
                        var customGeometry = lockedProperties.GetFirstChild<CustomGeometry>();
                        if (customGeometry != null)
                        {
                            lockedProperties.ReplaceChild(shapeGeometry.CloneNode(true), customGeometry);
                        }
                        var presetGeometry = lockedProperties.GetFirstChild<PresetGeometry>();
                        if (presetGeometry != null)
                        {
                            lockedProperties.ReplaceChild(shapeGeometry.CloneNode(true), presetGeometry);
                        }
                        // When renaming is on, every target takes the icon's name.
                        if (autoRename)
                        {
                            lockedShape.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value = shape.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ex.Error("访问PPT剪贴板时（GroupShape）发生错误 ", false);
                return null;
            }
        }

        /// <summary>
        /// 编辑画布的内容
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="handleLockedCanvas"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EditDrawingStream(MemoryStream stream, Action<LockedCanvas> handleLockedCanvas)
        {
            // The package must contain drawingEx.xml, since this method has no fallback to
            // drawing1.xml. The callback works on the parsed Graphic, and nothing is written back
            // to the zip or the stream.
            using (ZipFile zip = ZipFile.Read(stream))
            {
                var key = DrawingExEntryFileName;
                using (CrcCalculatorStream data = zip[key].OpenReader())
                {
                    var xmldoc = new XmlDocument { XmlResolver = null };
                    xmldoc.Load(data);
                    // LastChild is used as the root, so a leading XML declaration is skipped.
                    var graphic = new Graphic(xmldoc.LastChild.OuterXml);
                    var lockedCanvas = graphic.GraphicData.GetFirstChild<LockedCanvas>();
                    handleLockedCanvas(lockedCanvas);
                }
            }
        }

        /// <summary>
        /// 替换一个画布的内容
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="handleLockedCanvas"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MemoryStream ReplaceDrawingStream(MemoryStream stream, Action<OpenXmlCompositeElement> handleLockedCanvas)
        {
            // This opens the clipboard package, edits one drawing part and returns a new stream,
            // which the callers in this class dispose.
            using (ZipFile zip = ZipFile.Read(stream))
            {
                // drawing1.xml is used when present; otherwise drawingEx.xml is used.
                var key = zip.ContainsEntry(DrawingEntryFileName) ? DrawingEntryFileName : DrawingExEntryFileName;
                using (CrcCalculatorStream data = zip[key].OpenReader())
                {
                    // Setting XmlResolver to null stops loading from resolving external resources.
                    var xmldoc = new XmlDocument { XmlResolver = null };
                    xmldoc.Load(data);
                    XmlNode oldNode = xmldoc.LastChild;
                    OpenXmlCompositeElement newNode;
                    OpenXmlCompositeElement spTreeNode;
                    // A slide root hands over its shape tree, and any other root is parsed as a
                    // Graphic and hands over its locked canvas. Either way, the callback edits
                    // part of newNode.
                    if (oldNode.LocalName == "sld")
                    {
                        var slideNode = new Presentation.Slide(oldNode.OuterXml);
                        spTreeNode = slideNode.CommonSlideData.ShapeTree;
                        newNode = slideNode;
                    }
                    else
                    {
                        var graphicNode = new Graphic(oldNode.OuterXml);
                        spTreeNode = graphicNode.GraphicData.GetFirstChild<LockedCanvas>();
                        newNode = graphicNode;
                    }
                    handleLockedCanvas(spTreeNode);
                    // Only the inner XML is copied back, so the original root element keeps its
                    // namespace declarations.
                    oldNode.InnerXml = newNode.InnerXml;
                    // Every element carrying an r:id attribute is removed whole, so the rewritten
                    // part holds no relationship references.
                    var relIDs = oldNode.SelectNodes("//*[@*[name()='r:id']]")?.Cast<XmlNode>();
                    if (relIDs != null)
                    {
                        foreach (XmlNode xmlNode in relIDs)
                        {
                            xmlNode.ParentNode?.RemoveChild(xmlNode);
                        }
                    }
                    // The entry is replaced by removing it and adding new content under the same
                    // key.
                    zip.RemoveEntry(key);
                    zip.AddEntry(key, xmldoc.OuterXml, System.Text.Encoding.UTF8);
                }
                // The package is saved to a fresh stream rewound to zero, so the clipboard call
                // reads it from the start.
                var resultMemoryStream = new MemoryStream();
                zip.Save(resultMemoryStream);
                resultMemoryStream.Seek(0, SeekOrigin.Begin);
                resultMemoryStream.Flush();
                return resultMemoryStream;
            }
        }

        /// <summary>
        /// Every nested shape and group gets a random name built from the given character set, and
        /// the outer group gets a Description naming the application and a fixed Title. Descendants
        /// excludes the outer group itself, so its own name is unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void AddCopyright(DocumentFormat.OpenXml.Drawing.GroupShape groupShape)
        {
            List<NonVisualDrawingProperties> nonVisualDrawingProperties = new List<NonVisualDrawingProperties>();
            nonVisualDrawingProperties.AddRange(groupShape.Descendants<DocumentFormat.OpenXml.Drawing.Shape>().Select(shape => shape.NonVisualShapeProperties.NonVisualDrawingProperties));
            nonVisualDrawingProperties.AddRange(groupShape.Descendants<DocumentFormat.OpenXml.Drawing.GroupShape>().Select(shape => shape.NonVisualGroupShapeProperties.NonVisualDrawingProperties));
            foreach (var nonVisualDrawingProperty in nonVisualDrawingProperties)
            {
                nonVisualDrawingProperty.Name = FakeStringHelper.GetRandomFakeString("ySbBDtn7kHLUchJvTjZmVgw1dIsqNf0OoxYPGrXuWK4pMaERe");
            }
            var nonVisualDrawingProperties1 = groupShape.NonVisualGroupShapeProperties.NonVisualDrawingProperties;
            nonVisualDrawingProperties1.Description = "本作品版权和分享权属于【" + SoftwareHelper.AppFullName + "】官方所有";
            nonVisualDrawingProperties1.Title = "SUC1NCtSIoiBrmjpmCY9uJWDgI3Zb2LqqgGkPeXYM3yuxEu98c1sEquj3Ip8WQHCZIjCKSM_vErO0xPmanKCYCfaezH3bdYz7f_3w7qJlhMvobHdNWJkzkkFj3L2pjdXF8Zuc-secuOFiW24CckMb9i9jmOWhiNmV_3jhBHu_oc";
        }

        /// <summary>
        /// The first node's qualified name keeps its prefix, so a:sp and p:sp differ. Malformed XML
        /// throws from LoadXml, and a leading declaration or comment would be returned as the first
        /// node instead.
        /// </summary>
        public static string GetShapeTypeName(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.LoadXml(xml);
            XmlNode xmlNode = xmlDocument.FirstChild;
            return xmlNode.Name;
        }
    }
}
