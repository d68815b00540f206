/*
 * Builds PowerPoint shapes from DrawingML xml by rewriting a clipboard zip package and pasting it.
 * The package is either the bundled ShapeZip resource or the clipboard data of the current
 * selection. It is copied into memory, and its drawing xml entry is parsed into a slide shape tree
 * or a locked canvas. A callback then swaps shapes or geometry inside it. The rewritten zip goes
 * on the clipboard under "Art::GVML ClipFormat" and is pasted into the target's Shapes, after
 * which the Insert and Replace methods restore position, size, z-order, names or tags. The
 * xml-rewriting helpers log any exception and return null, so callers stop before touching the
 * slide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.LockedCanvas;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.Properties;
using garriTra.Helpers.RandomHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.TextHelper;
using MvvmCross;
using MvvmCross.Logging;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Presentation = DocumentFormat.OpenXml.Presentation;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using Stretch = garriTra.Helpers.ImageHelper.Stretch;
using TriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Helpers.ShapesHelper
{
    public static class ShapeXmlHelper
    {
        /// <summary>
        /// Zip entry paths of the drawing part. ReplaceDrawingStream prefers the drawingEx entry
        /// when the package has one, while EditDrawingStream reads only drawing1.
        /// </summary>
        public const string DrawingEntryFileName = "clipboard/drawings/drawing1.xml";
        public const string DrawingExEntryFileName = "clipboard/drawings/drawingEx.xml";

        /// <summary>
        /// Qualified names as returned by GetShapeTypeName, so matching depends on the prefix
        /// written in the xml, not on the namespace URI.
        /// </summary>
        public const string PGroupShapeTypeName = "p:grpSp";
        public const string AGroupShapeTypeName = "a:grpSp";
        public const string PShapeTypeName = "p:sp";
        public const string AShapeTypeName = "a:sp";

        /// <summary>
        /// Pastes the icon onto a slide or master through the clipboard, then centres it on the
        /// slide. Returns null for any other target or for icon xml it cannot read. The clipboard
        /// is left holding the pasted shape.
        /// </summary>
        public static PowerPoint.ShapeRange InsertIcon(object slide, string shapeXml)
        {
            // Any other target returns null before the clipboard is touched.
            if (!ViewSlideHelper.IsSlideOrMaster(slide)) return null;

            // The template package's own shapes keep their placement but receive the icon's
            // geometry and name, because standalone defaults to true and bindingIds to null.
            using (var zipped = new MemoryStream(Resources.ShapeZip))
            using (var stream = ReplaceDrawingStream(zipped, shapeXml))
            {
                if (stream == null) return null;
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", stream);
                // Shapes is read late-bound because the target may be either a slide or a master
                // object.
                var shapes = slide.InvokeGetProperty<PowerPoint.Shapes>("Shapes");
                if (shapes == null) return null;
                var shapeRange = ClipboardShapeHelper.TryPaste(shapes);
                // align icon shape to slide middle
                shapeRange.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignCenters, TriState.msoTrue);
                shapeRange.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignMiddles, TriState.msoTrue);
                ClipboardShapeHelper.TryCopy(shapeRange);
                return shapeRange;
            }
        }

        /// <summary>
        /// Gives each selected shape, or the selected subshapes of a group, the geometry of
        /// shapeXml by round-tripping the selection's own clipboard data. Each top-level shape
        /// keeps its centre point, z-order and name.
        /// </summary>
        public static PowerPoint.ShapeRange ReplaceIcon(this PowerPoint.Selection selection, string shapeXml)
        {
            var shapeRange = selection.GetSelectedShapeRange();
            if (shapeRange == null) return null;
            var shapes = ((object)shapeRange.Parent).InvokeGetProperty<PowerPoint.Shapes>("Shapes");
            var oldFreeformRect = shapeRange
                .OfType<PowerPoint.Shape>()
                .ToList()
                .Select(s =>
                {
                    // A 15-character random prefix makes each name unique, so the pasted copies
                    // can be matched back to the originals. Substring(15) strips it later, so both
                    // places rely on the same length.
                    var name = RandomStringHelper.RandomString(15) + s.Name;
                    s.Name = name;
                    return new
                    {
                        Name = name,
                        ZOrderPosition = s.ZOrderPosition,
                        CenterY = s.Top + s.Height / 2,
                        CenterX = s.Left + s.Width / 2,
                    };
                })
                .ToList();

            Dictionary<int, string> oldSubShapeNames = null;
            // group shape is allowed to select it's one of subshape
            if (shapeRange.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                // When the id of the first shape from the second query differs from the group's
                // id, the selection is treated as subshapes inside the group.
                var shapeRange2 = selection.GetSelectedShapeRange(true);
                if (shapeRange2 != null)
                {
                    // check the first shape is really subshape
                    if (!shapeRange2[1].Id.Equals(shapeRange[1].Id))
                    {
                        var ss = shapeRange2.OfType<PowerPoint.Shape>().ToList();
                        // These ids become bindingIds, so only sp elements with these ids get new
                        // geometry. Because standalone is false, those shapes also keep their own
                        // names.
                        oldSubShapeNames = ss.Select(s =>
                        {
                            var name = RandomStringHelper.RandomString(15) + s.Name;
                            s.Name = name;
                            return new
                            {
                                Id = s.Id,
                                Title = name,
                            };
                        }).ToDictionary(s => s.Id, s => s.Title);
                    }
                }
            }

            // The exported package holds the renamed shapes, which is how the new names survive
            // the paste.
            var dataObject = shapeRange.GetClipboardDataObject();
            if (dataObject == null) return null;

            using (var dataStream = dataObject.GetShapeData())
            using (var stream = ReplaceDrawingStream(dataStream, shapeXml, false, oldSubShapeNames?.Keys))
            {
                if (stream == null) return null;
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", stream);
            }

            // The originals are removed before pasting, and RestoreZOrderPosition later puts each
            // copy back into its old slot.
            shapeRange.Delete();
            var newShapeRange = ClipboardShapeHelper.TryPaste(shapes);
            newShapeRange.Select(TriState.msoTrue);

            // The pasted shapes are read back through the selection after selecting the paste
            // result.
            var newShapeRange2 = selection.ShapeRange;
            var newShapes = newShapeRange2.OfType<PowerPoint.Shape>().ToList();
            // Restoring runs only when the paste yielded as many shapes as were selected.
            if (newShapes.Count == oldFreeformRect.Count)
            {
                // Select with msoTrue replaces the selection, and each later msoFalse call adds to
                // it, so the final selection is the restored shapes.
                newShapes[0].Select(TriState.msoTrue);
                foreach (var oldFreeform in oldFreeformRect)
                {
                    var shape2 = newShapes.FirstOrDefault(s => s?.Name == oldFreeform.Name);
                    if (shape2 != null)
                    {
                        shape2.RestoreZOrderPosition(oldFreeform.ZOrderPosition);
                        // This keeps the old centre. For example, an old Left of 100 and Width of
                        // 50 give CenterX 125; a new Width of 80 then gives Left 85.
                        shape2.Left = oldFreeform.CenterX - shape2.Width / 2;
                        shape2.Top = oldFreeform.CenterY - shape2.Height / 2;

                        shape2.Name = oldFreeform.Name.Substring(15);
                        shape2.Select(TriState.msoFalse);
                    }
                }

                if (oldSubShapeNames != null)
                {
                    var groupShape = newShapes.FirstOrDefault();
                    // The group is taken as the first new shape, and its subshapes are matched by
                    // their prefixed names.
                    var newSubShapes = groupShape?.GroupItems.OfType<PowerPoint.Shape>().Where(s => oldSubShapeNames.Values.Contains(s.Name)).ToList();
                    if (newSubShapes != null)
                    {
                        newSubShapes.FirstOrDefault()?.Select(TriState.msoTrue);
                        foreach (var newSubShape in newSubShapes)
                        {
                            newSubShape.Name = newSubShape.Name.Substring(15);
                            newSubShape.Select(TriState.msoFalse);
                        }
                    }
                }
            }

            // The clipboard ends up holding the final shapes rather than the rewritten package.
            ClipboardShapeHelper.TryCopy(newShapeRange2);
            return newShapeRange2;
        }

        /// <summary>
        /// Replaces the template's a:sp shapes with the group built from shapeXml, after
        /// handleGroupShape has edited the parsed group. The pasted range is returned without any
        /// repositioning.
        /// </summary>
        public static PowerPoint.ShapeRange InsertGroupShape(object slide, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            if (!ViewSlideHelper.IsSlideOrMaster(slide)) return null;

            using (var zipped = new MemoryStream(Resources.ShapeZip))
            using (var stream = ReplaceDrawingStream(zipped, shapeXml, handleGroupShape))
            {
                if (stream == null) return null;
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", stream);
                var shapes = slide.InvokeGetProperty<PowerPoint.Shapes>("Shapes");
                return shapes == null ? null : ClipboardShapeHelper.TryPaste(shapes);
            }
        }

        /// <summary>
        /// Works only on a single selected shape. The new group is fitted into that shape's rect
        /// and takes over its z-order.
        /// </summary>
        public static PowerPoint.ShapeRange ReplaceGroupShape(this PowerPoint.Selection selection, string shapeXml, Action<GroupShape> handleGroupShape)
        {
            var shapeRange = selection.GetSelectedShapeRange();
            if (shapeRange == null || shapeRange.Count != 1) return null;

            object slide = shapeRange.Parent;
            var shape = shapeRange[1];
            var rect = PositionHelper.GetRect(shape);
            var zPosition = shape.ZOrderPosition;

            using (var zipped = new MemoryStream(Resources.ShapeZip))
            using (var stream = ReplaceGroupShapeDrawingStream(zipped, shapeXml, handleGroupShape))
            {
                // The selected shape is deleted only after the package was rebuilt, so a failed
                // rewrite leaves the slide unchanged.
                if (stream == null) return null;
                var shapes = slide.InvokeGetProperty<PowerPoint.Shapes>("Shapes");
                ClipboardGeneralHelper.SetClipboardData("Art::GVML ClipFormat", stream);
                shapeRange.Delete();
                var newShapeRange = ClipboardShapeHelper.TryPaste(shapes);
                var newShape = newShapeRange[1];
                var oldRect = PositionHelper.GetRect(newShape);
                // The pasted group's own size is fitted into the old shape's rect using
                // UniformToRect.
                var newRect = StretchHelper.GetStretchRect(oldRect.Size, rect, Stretch.UniformToRect);
                PositionHelper.RestoreRect(newShape, newRect);
                newShape.RestoreZOrderPosition(zPosition);
                return newShapeRange;
            }
        }

        /// <summary>
        /// Pastes a group and scales and places it so that it keeps the group xml's relative
        /// position on slides of any size. The shape is optionally named and tagged, and it is
        /// copied to the clipboard.
        /// </summary>
        public static PowerPoint.Shape InsertGroupShapeToSlideCenter(
            object slide,
            string shapeXml,
            string tagKey,
            string tagValue,
            Action<GroupShape> handleGroupShape)
        {
            var slideSize = SlideSizeHelper.GetSlideSize(slide);
            var slideWidth = slideSize.Width;
            var slideHeight = slideSize.Height;

            // The group xml is parsed here only to read its offset and extents; InsertGroupShape
            // parses it again for the paste.
            var shape = new GroupShape(shapeXml);
            var transformGroup = shape.VisualGroupShapeProperties.TransformGroup;
            var offset = transformGroup.Offset;
            var extents = transformGroup.Extents;

            var real_x = offset.X.Value;
            var real_y = offset.Y.Value;
            var real_cx = extents.Cx.Value;
            var real_cy = extents.Cy.Value;

            // These divisors have a 16:9 width-to-height ratio, and the fractions express the
            // offset and extents relative to that frame.
            var slide_x = real_x / 12192000d;
            var slide_y = real_y / 6858000d;
            var slide_cx = real_cx / 12192000d;
            var slide_cy = real_cy / 6858000d;

            // These are the free margins on the right and bottom as fractions. For example,
            // slide_x 0.05 with slide_cx 0.5 gives slide_right 0.45.
            var slide_right = 1 - slide_x - slide_cx;
            var slide_bottom = 1 - slide_y - slide_cy;

            var insertedRange = InsertGroupShape(slide, shapeXml, handleGroupShape);
            if (insertedRange == null) return null;
            var insertedShape = insertedRange[1];
            if (!string.IsNullOrWhiteSpace(tagKey) && !string.IsNullOrWhiteSpace(tagValue))
            {
                // Name and tag are set only when both key and value are non-blank.
                insertedShape.Name = tagValue;
                insertedShape.Tags.Add(tagKey, tagValue);
            }
            // With the aspect ratio locked, setting one dimension lets PowerPoint scale the other.
            insertedShape.LockAspectRatio = TriState.msoTrue;

            var new_x = slideWidth * slide_x;
            var new_y = slideHeight * slide_y;
            var new_cx = slideWidth * slide_cx;
            var new_cy = slideHeight * slide_cy;
            // On a slide wider than 16:9, the height is matched so the group cannot grow taller
            // than its scaled box. Otherwise the width is matched.
            if ((slideWidth / slideHeight) > (16d / 9d))
            {
                insertedShape.Height = (float)new_cy;
            }
            else
            {
                insertedShape.Width = (float)new_cx;
            }

            // This picks how the scaled shape sits inside its box. If both margins are at least
            // 0.02, the ratio is 0.5 and the shape is centred. If the left margin is the smaller
            // one, for example slide_x 0.01 against slide_right 0.49, the ratio is 0 and the shape
            // is pinned to the left. If the right margin is smaller, the ratio is 1 and the shape
            // is pinned to the right. Math.Min returns one of its inputs exactly, so the Equals
            // checks are exact.
            var offset_x_radio = System.Math.Min(System.Math.Min(slide_x, slide_right), 0.02);
            var center_offset_x_radio = offset_x_radio.Equals(0.02) ? 0.5 : offset_x_radio.Equals(slide_x) ? 0 : 1;
            var offset_y_radio = System.Math.Min(System.Math.Min(slide_y, slide_bottom), 0.02);
            var center_offset_y_radio = offset_y_radio.Equals(0.02) ? 0.5 : offset_y_radio.Equals(slide_y) ? 0 : 1;

            // For example, with a box width new_cx of 400 and an actual Width of 300 at ratio 0.5,
            // Left becomes new_x + 50.
            insertedShape.Left = (float)(new_x + (new_cx - insertedShape.Width) * center_offset_x_radio);
            insertedShape.Top = (float)(new_y + (new_cy - insertedShape.Height) * center_offset_y_radio);

            ClipboardShapeHelper.TryCopy(insertedShape);
            return insertedShape;
        }

        /// <summary>
        /// Gives the geometry of a single a:sp or p:sp shape to sp elements in the package, fitting
        /// it into each old shape's box.
        /// </summary>
        internal static MemoryStream ReplaceDrawingStream(
            MemoryStream stream,
            string xml,
            bool standalone = true,
            IEnumerable<int> bindingIds = null)
        {
            try
            {
                // Anything other than a:sp or p:sp throws below and returns null. That includes
                // group xml and xml whose first node is a declaration.
                var shapeTypeName = GetShapeTypeName(xml);

                // The value is dynamic because the Drawing and Presentation shape classes expose
                // the same member names but share no common type.
                dynamic newShape = null;
                switch (shapeTypeName)
                {
                    case AShapeTypeName:
                        newShape = new Shape(xml);
                        break;
                    case PShapeTypeName:
                        newShape = new Presentation.Shape(xml);
                        break;
                }

                if (newShape == null) throw new System.Exception("unknown shape xml namespace.");

                var newProperties = newShape.ShapeProperties;
                var newExtents = newProperties.Transform2D.Extents;
                var newCx = newExtents.Cx.Value;
                var newCy = newExtents.Cy.Value;
                var newGeometry = newProperties.GetFirstChild<CustomGeometry>();

                return ReplaceDrawingStream(stream, canvas =>
                {
                    // Elements are matched by a local name ending in lowercase "sp". The
                    // comparison is case-sensitive, so grpSp does not match.
                    var oldShapes = canvas
                        .Descendants()
                        .Where(element => element.LocalName.EndsWith("sp"))
                        .OfType<object>()
                        .Where(s => bindingIds == null || bindingIds.Contains((int)((dynamic)s).NonVisualShapeProperties.NonVisualDrawingProperties.Id.Value));

                    foreach (dynamic oldShape in oldShapes)
                    {
                        var oldProperties = oldShape.ShapeProperties;
                        var transform = oldProperties.Transform2D;

                        // The old shape's offset and extents form the target rect, so the new
                        // geometry takes over the old placement.
                        var newRect = StretchHelper.GetStretchRect(
                            new Size(newCx, newCy),
                            new Rect(transform.Offset.X.Value, transform.Offset.Y.Value, transform.Extents.Cx.Value, transform.Extents.Cy.Value),
                            Stretch.UniformToRect);

                        // The int casts truncate any fractional coordinates.
                        transform.Offset.X.Value = (int)newRect.X;
                        transform.Offset.Y.Value = (int)newRect.Y;
                        transform.Extents.Cx.Value = (int)newRect.Width;
                        transform.Extents.Cy.Value = (int)newRect.Height;

                        // Whichever geometry the old shape has is replaced by a deep clone. An
                        // Open XML element can have only one parent, so the same node cannot be
                        // reused for several shapes.
                        var customGeometry = oldProperties.GetFirstChild<CustomGeometry>();
                        if (customGeometry != null)
                        {
                            oldProperties.ReplaceChild(newGeometry.CloneNode(true), customGeometry);
                        }

                        var presetGeometry = oldProperties.GetFirstChild<PresetGeometry>();
                        if (presetGeometry != null)
                        {
                            oldProperties.ReplaceChild(newGeometry.CloneNode(true), presetGeometry);
                        }

                        // Only standalone inserts copy the new shape's name. The in-place
                        // replacement path keeps the names it uses for matching.
                        if (standalone)
                        {
                            oldShape.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value =
                                newShape.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value;
                        }
                    }
                });
            }
            catch (System.Exception exception)
            {
                // Every failure is logged through the MvvmCross container and reported to callers
                // as null.
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>()
                    .Error(exception, "fail to replace stream with shape xml");
                return null;
            }
        }

        /// <summary>
        /// Replaces every a:sp shape in the template with a clone of the group after
        /// handleGroupShape has edited the group. ReplaceChild is called on the canvas, so the
        /// shapes must be its direct children.
        /// </summary>
        internal static MemoryStream ReplaceDrawingStream(MemoryStream stream, string groupShapeXml, Action<GroupShape> handleGroupShape)
        {
            try
            {
                var groupShape = new GroupShape(groupShapeXml);
                handleGroupShape?.Invoke(groupShape);
                return ReplaceDrawingStream(stream, canvas =>
                {
                    foreach (var _ in canvas.Descendants<Shape>())
                    {
                        canvas.ReplaceChild(groupShape.CloneNode(true), _);
                    }
                });
            }
            catch (System.Exception exception)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>()
                    .Error(exception, "fail to replace stream with groupshape xml");
                return null;
            }
        }

        /// <summary>
        /// Performs the same steps as the group overload of ReplaceDrawingStream and is the variant
        /// used by ReplaceGroupShape.
        /// </summary>
        internal static MemoryStream ReplaceGroupShapeDrawingStream(MemoryStream stream, string groupShapeXml, Action<GroupShape> handleGroupShape)
        {
            try
            {
                var groupShape = new GroupShape(groupShapeXml);
                handleGroupShape?.Invoke(groupShape);
                return ReplaceDrawingStream(stream, canvas =>
                {
                    foreach (var _ in canvas.Descendants<Shape>())
                    {
                        canvas.ReplaceChild(groupShape.CloneNode(true), _);
                    }
                });
            }
            catch (System.Exception exception)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>()
                    .Error(exception, "fail to replace stream with groupshape xml");
                return null;
            }
        }

        /// <summary>
        /// Runs handleLockedCanvas on the parsed drawing entry and returns a new stream holding the
        /// rewritten package. The caller owns and disposes that stream.
        /// </summary>
        public static MemoryStream ReplaceDrawingStream(MemoryStream stream, Action<OpenXmlCompositeElement> handleLockedCanvas)
        {
            // copy to memory to avoid changing original stream
            var memory = new MemoryStream();
            // CopyTo copies from the input stream's current position, so a fresh MemoryStream over
            // a byte array is copied whole.
            stream.CopyTo(memory);

            // leaveOpen is true, so closing the archive keeps memory usable for the return value.
            using (var archive = new ZipArchive(memory, ZipArchiveMode.Update, true))
            {
                var entryName = archive.Entries.Any(entry => entry.FullName == DrawingExEntryFileName)
                    ? DrawingExEntryFileName
                    : DrawingEntryFileName;
                var entry = archive.GetEntry(entryName);
                var doc = new XmlDocument();
                using (var open = entry.Open())
                {
                    doc.Load(open);
                    // LastChild is the root element even when an xml declaration comes first.
                    var lastElement = doc.LastChild;
                    OpenXmlCompositeElement d;
                    OpenXmlCompositeElement canvas;
                    // Slide xml is edited through its shape tree, and drawing xml through the
                    // locked canvas inside the graphic data.
                    if (lastElement.LocalName == "sld")
                    {
                        var slide = new Presentation.Slide(lastElement.OuterXml);
                        canvas = slide.CommonSlideData.ShapeTree;
                        d = slide;
                    }
                    else
                    {
                        // drawing, drawingEx xml
                        var graphic = new Graphic(lastElement.OuterXml);
                        canvas = graphic.GraphicData.GetFirstChild<LockedCanvas>();
                        d = graphic;
                    }
                    handleLockedCanvas(canvas);
                    // Only the inner xml is copied back, so the root element and its namespace
                    // declarations in doc stay as they were.
                    lastElement.InnerXml = d.InnerXml;
                    // The XPath starts at the document root and removes every nvPr element in the
                    // whole entry.
                    var nvPrs = lastElement.SelectNodes("//*[local-name()='nvPr']")?.OfType<XmlNode>();
                    if (nvPrs != null)
                    {
                        foreach (var nvPr in nvPrs)
                        {
                            nvPr.ParentNode?.RemoveChild(nvPr);
                        }
                    }

                    open.Close();
                    // The entry is deleted and recreated, so the new xml fully replaces the old
                    // content even when it is shorter.
                    entry.Delete();
                    var writer = new StreamWriter(archive.CreateEntry(entryName).Open());
                    writer.Write(doc.OuterXml);
                    writer.Close();
                    // Disposing here writes the zip directory into memory before it is returned;
                    // the later dispose from the using block does nothing more.
                    archive.Dispose();
                    return memory;
                }
            }
        }

        /// <summary>
        /// Parses drawing1 and hands its locked canvas to the callback. The canvas is a parsed
        /// copy, and nothing is written back to the stream.
        /// </summary>
        public static void EditDrawingStream(MemoryStream stream, Action<LockedCanvas> handleLockedCanvas)
        {
            // Without leaveOpen, disposing this archive also disposes the stream passed in.
            using (var archive = new ZipArchive(stream))
            {
                var entryName = DrawingEntryFileName;
                var entry = archive.GetEntry(entryName);
                var doc = new XmlDocument();
                using (var open = entry.Open())
                {
                    doc.Load(open);
                    var graphic = new Graphic(doc.LastChild.OuterXml);
                    var canvas = graphic.GraphicData.GetFirstChild<LockedCanvas>();
                    handleLockedCanvas(canvas);
                }
            }
        }

        /// <summary>
        /// Sets the name of every nested shape and group to a random string from FakeStringHelper.
        /// The outer group's own name is left unchanged, and it gets a fixed description and title.
        /// </summary>
        public static void AddCopyright(GroupShape groupShape)
        {
            var nonVisualDrawingPropertiesList = new List<NonVisualDrawingProperties>();
            nonVisualDrawingPropertiesList.AddRange(groupShape.Descendants<Shape>().Select(shape => shape.NonVisualShapeProperties.NonVisualDrawingProperties));
            nonVisualDrawingPropertiesList.AddRange(groupShape.Descendants<GroupShape>().Select(shape => shape.NonVisualGroupShapeProperties.NonVisualDrawingProperties));
            foreach (var properties in nonVisualDrawingPropertiesList)
            {
                properties.Name = FakeStringHelper.GetRandomFakeString("lorneRix");
            }

            // The text is fixed rather than random, so every inserted group carries the same
            // notice.
            var nonVisualDrawingProperties = groupShape.NonVisualGroupShapeProperties.NonVisualDrawingProperties;
            // no random, remain consistence
            nonVisualDrawingProperties.Description =
                "本素材由iSlide™ 提供\r\n" +
                "lorneRix™尊重知识产权并注重保护用户享有的各项权利。郑重提醒您：\r\n" +
                "lorneRix™插件中提供的任何信息内容的所有权、知识产权归其原始权利人或权利受让人所有，您免费/购买获得的是信息内容的使用权，并受下述条款的约束；\r\n" +
                "1. 您仅可以个人非商业用途使用该等信息内容，不可将信息内容的全部或部分用于出售，或以出租、出借、转让、分销、发布等其他任何方式供他人使用；\r\n" +
                "2. 禁止在接入互联网或移动互联网的任何网站、平台、应用或程序上以任何方式为他人提供iSlide™插件资源内容的下载。\r\n" +
                "The resource is supplied by lorneRix™.\r\n" +
                "lorneRix™ respects all intellectual property rights and protects all the rights its users acquired.Solemnly remind you:\r\n" +
                "The ownership and intellectual property of the resources supplied in lorneRix Add-in belongs to its owner or the assignee of this ownership.you only acquired the usage of the resources supplied in lorneRix Add-in, as well as respected the following restrain terms:\r\n" +
                "1.You are only allowed to use such resource for personal and non-commercial aim, not allowed to use such resource or part of it for the sale; or rent, lend, transfer to others; or distribution or release it in any way.\r\n" +
                "2.You are not permitted to provide the resource of lorneRix Add-in in any website, platform, application access to the Internet or mobile Internet.";
            nonVisualDrawingProperties.Title = @"lorneRix™ 版权声明  COPYRIGHT NOTICE";
        }

        /// <summary>
        /// Returns the qualified name of the first node, such as "a:sp" or "p:sp", which
        /// ReplaceDrawingStream compares with the type-name constants.
        /// </summary>
        public static string GetShapeTypeName(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // If the xml starts with a declaration, this returns the declaration's name instead of
            // the element's name.
            return doc.FirstChild.Name;
        }
    }
}
