/*
 * Replaces the geometry of shapes inside PowerPoint's zipped clipboard shape data with an icon's
 * custom geometry, then pastes the result onto a slide. InsertIcon starts from an embedded
 * resource package, and ReplaceIcon starts from the clipboard data of the selected shapes. Both go
 * through BuildShapeStream, which parses the icon XML and passes a per-shape callback to
 * ReplaceDrawingStream. ReplaceDrawingStream copies the package, edits the shape container of its
 * drawing entry, removes r:embed elements and rewrites that entry. The edited stream is set on the
 * system clipboard and pasted with Shapes.Paste, so any clipboard content is overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.LockedCanvas;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SelectionHelper;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Vanara.Extensions.Reflection;
using D = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class ShapeHelper
    {
        /// <summary>
        /// ReplaceDrawingStream uses the drawingEx entry when the package has one and otherwise
        /// drawing1; EditDrawingStream reads only drawing1.
        /// </summary>
        public const string DrawingEntryFileName = "clipboard/drawings/drawing1.xml";
        public const string DrawingExEntryFileName = "clipboard/drawings/drawingEx.xml";

        /// <summary>
        /// These are qualified names compared with the output of GetShapeTypeName; BuildShapeStream
        /// dispatches on AShapeTypeName and PShapeTypeName.
        /// </summary>
        public const string PGroupShapeTypeName = "p:grpSp";
        public const string AGroupShapeTypeName = "a:grpSp";
        public const string PShapeTypeName = "p:sp";
        public const string AShapeTypeName = "a:sp";
        
        /// <summary>
        /// 插入图形图标
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="shapeXml"></param>
        /// <returns>插入的形状容器,插入失败返回null</returns>
        public static PPT.ShapeRange InsertIcon(object slide, string shapeXml)
        {
            //判断slide有无可替换的Shapes属性
            if (!SlideHelper.ViewSlideHelper.IsSlideOrMaster(slide)) return null;

            // The resource is used as a template package, and no id filter is passed, so every sp
            // element in it gets the icon geometry.
            using var stream = new MemoryStream(Properties.Resources.lorneRixShapesHelper);
            using var convertedStream = BuildShapeStream(stream, shapeXml);
            // A null result means parsing or rewriting threw and was logged; the clipboard is left
            // untouched in that case.
            if (convertedStream == null) return null;
            System.Windows.Forms.Clipboard.SetData(ClipboardHelper.ClipboardGeneralHelper.ShapeDataFormat, convertedStream);
            // Shapes is read by reflection because the target can be a slide or a master, and
            // IsSlideOrMaster has already accepted both.
            var shapes = slide.GetPropertyValue<PPT.Shapes>("Shapes");
            if (shapes == null) return null;
            // Paste reads back the data just placed on the clipboard under ShapeDataFormat.
            var pasteShape = shapes.Paste();
            
            //horizontal align
            pasteShape?.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignCenters, Microsoft.Office.Core.MsoTriState.msoTrue);
            //vertical align
            pasteShape?.Align(Microsoft.Office.Core.MsoAlignCmd.msoAlignMiddles, Microsoft.Office.Core.MsoTriState.msoTrue);
            //select
            pasteShape?.TrySelect();

            return pasteShape;

        }
        /// <summary>
        /// 替换原有图标
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="shapeXml"></param>
        /// <returns>粘贴后的形状，失败返回null</returns>
        public static PPT.ShapeRange ReplaceIcon(this PPT.Selection selection, string shapeXml)
        {
            // The results of the false and true calls are compared below to tell whether shapes
            // inside a group are selected.
            var shapeRange = selection.GetSelectedShapeRange(false);
            if (shapeRange == null) return null;

            // This stays null unless group children are selected, and a null filter makes
            // BuildShapeStream process every sp element.
            Dictionary<int, string> oldShapeIdAndTitles = null;
            // The range's Parent is the slide or master holding the shapes; its Shapes collection
            // is used to paste after the originals are deleted.
            var shapes = ((object)shapeRange.Parent).GetPropertyValue<PPT.Shapes>("Shapes");

            //给原有形状的名称加上随机前缀，粘贴后用名称找回对应的形状
            var oldList = shapeRange.OfType<PPT.Shape>().ToList()
                .Select(shape =>
                {
                    // The random prefix lets each pasted copy be matched to its original by name,
                    // and Substring(15) strips it later. For example, "Icon 3" becomes 15 random
                    // characters followed by "Icon 3", and Substring(15) returns "Icon 3" again.
                    var name = TextHelper.StringHelper.RandomString(15) + shape.Name;
                    shape.Name = name;
                    return new
                    {
                        Name = name,
                        shape.ZOrderPosition,
                        CenterX = shape.Left + shape.Width / 2,
                        CenterY = shape.Top + shape.Height / 2
                    };
                })
                .ToList();

            // For a group, the top-level range holds the group itself, so the selected children
            // are looked up separately.
            if (shapeRange.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                //如果是分组，则从分组中获取 Id 和 Title
                var selectionShapeRange = selection.GetSelectedShapeRange(true);
                if (selectionShapeRange != null)
                {
                    var firstChildId = selectionShapeRange.Item(1).Id;
                    // Differing first ids mean the selection reaches inside the group, so only
                    // those children should be replaced.
                    if (firstChildId != shapeRange.Item(1).Id)
                    {
                        var selectionOldShapes = selectionShapeRange.OfType<PPT.Shape>().ToList();

                        oldShapeIdAndTitles = selectionOldShapes
                            .Select(shape =>
                            {
                                var title = TextHelper.StringHelper.RandomString(15) + shape.Name;
                                shape.Name = title;
                                // Keys are shape ids used to filter sp elements by their cNvPr Id,
                                // and values are the prefixed names used to find the pasted
                                // children.
                                return new { shape.Id, Title = title };
                            })
                            .ToDictionary(pair => pair.Id, pair => pair.Title);
                    }
                }
            }

            // The originals are copied so their formatting travels inside the package that
            // BuildShapeStream edits.
            var dataObject = shapeRange.GetClipboardDataObject();
            if (dataObject == null) return null;

            // shouldCopyName is false so that each shape keeps its prefixed name; copying the
            // icon's name would break the matching after paste.
            using (var clipboardStream = dataObject.GetShapeData())
            using (var convertedStream = BuildShapeStream(clipboardStream, shapeXml, false, oldShapeIdAndTitles?.Keys))
            {
                if (convertedStream == null) return null;
                System.Windows.Forms.Clipboard.SetData(ClipboardHelper.ClipboardGeneralHelper.ShapeDataFormat, convertedStream);
            }

            // The originals are deleted before pasting, and the saved z-order positions are
            // restored afterwards.
            shapeRange.Delete();

            if (shapes != null)
            {
                var pasteShapeRange = shapes.Paste();
                // Selecting with msoTrue replaces the selection, so selection.ShapeRange below
                // reads the pasted range.
                pasteShapeRange?.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            }

            var selectPasteShapeRange = selection.ShapeRange;
            //如果粘贴的形状个数等于被替换形状时，修改粘贴形状的ZOrder和位置为原形状的,并恢复它的名称
            var pasteShapes = selectPasteShapeRange.OfType<PPT.Shape>().ToList();
            // A one-to-one restore is attempted only when the counts match; otherwise the pasted
            // shapes keep their prefixed names and pasted positions.
            if (pasteShapes.Count == oldList.Count)
            {
                // The first Select replaces the selection, and each later Select with msoFalse
                // adds a restored shape to it.
                pasteShapes[0].Select(Microsoft.Office.Core.MsoTriState.msoTrue);

                using var enumerator = oldList.GetEnumerator();
                
                while (enumerator.MoveNext())
                {
                    var shape = enumerator.Current;
                    
                    var pasteShape = pasteShapes.FirstOrDefault(s => s?.Name == shape.Name);
                    if (pasteShape != null)
                    {
                        pasteShape.RestoreZOrderPosition(shape.ZOrderPosition);
                        // The new size differs, so the shape is re-centred on the old centre. For
                        // example, with centre (100, 80) and a pasted size of 40 by 20, Left
                        // becomes 80 and Top becomes 70.
                        pasteShape.Left = shape.CenterX - pasteShape.Width / 2;
                        pasteShape.Top = shape.CenterY - pasteShape.Height / 2;
                        pasteShape.Name = shape.Name.Substring(15);
                        pasteShape.Select(Microsoft.Office.Core.MsoTriState.msoFalse);

                    }
                }
                
                // In the group-child case, the pasted group's items still carry the prefixed
                // titles and need the same strip.
                if (oldShapeIdAndTitles != null)
                {
                    var firstPasteShape = pasteShapes.FirstOrDefault();
                    
                    var pasteShapes1 = firstPasteShape?.GroupItems
                        .OfType<PPT.Shape>().Where(s1 => oldShapeIdAndTitles.Values.Contains(s1.Name)).ToList();
                    if (pasteShapes1 != null)
                    {
                        var firstPasteShape1 = pasteShapes1.FirstOrDefault();
                        firstPasteShape1?.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
                            
                        foreach (var shape in pasteShapes1)
                        {
                            shape.Name = shape.Name.Substring(15);
                            shape.Select(Microsoft.Office.Core.MsoTriState.msoFalse);
                        }
                    }
                    
                }
            }

            selectPasteShapeRange.TrySelect();

            return selectPasteShapeRange;
        }

        /// <summary>
        /// Returns the edited package, or null after logging if anything throws. pasteShapeTypeIds
        /// restricts the edit to sp elements with those ids, and shouldCopyName copies the icon's
        /// name onto each target.
        /// </summary>
        internal static MemoryStream BuildShapeStream(
              MemoryStream stream
            , string shapeXml
            , bool shouldCopyName = true
            , IEnumerable<int> pasteShapeTypeIds = null)
        {
            try
            {
                //1 解析图标形状Xml
                var shapeTypeName = GetShapeTypeName(shapeXml);
                // dynamic lets the same member accesses below work on both D.Shape and P.Shape.
                dynamic oldShape;
                if (shapeTypeName == AShapeTypeName)
                {
                    oldShape = new D.Shape(shapeXml);
                }
                else if (shapeTypeName == PShapeTypeName)
                {
                    oldShape = new P.Shape(shapeXml);
                }
                else
                {
                    oldShape = null;
                }

                //当 oldShape 为null时候 表示没有识别的xml，提前退出
                if (oldShape == null) throw new Exception("can not recognition xml");

                var oldShapeProperties = oldShape.ShapeProperties;
                var oldExtents = oldShapeProperties.Transform2D.Extents;
                // The icon's extents in EMU supply the aspect ratio used when fitting it into each
                // target box.
                var oldWidth = oldExtents.Cx.Value;
                var oldHeight = oldExtents.Cy.Value;
                //自定义几何元素
                var customGeometry = oldShapeProperties.GetFirstChild<D.CustomGeometry>();

                if (stream == null) return null;

                return ReplaceDrawingStream(stream, canvas =>
                {
                    //只处理形状元素，且只处理需要替换的形状
                    var elements = canvas.Descendants()
                        .Where(child => child.LocalName.Equals("sp"))
                        .OfType<dynamic>()
                        .Where(item => pasteShapeTypeIds == null ||
                                       pasteShapeTypeIds.Contains((int)item.NonVisualShapeProperties.NonVisualDrawingProperties.Id.Value));

                    foreach (var element in elements)
                    {
                        var shapeProperties = element.ShapeProperties;
                        var transform = shapeProperties.Transform2D;
                        var width = transform.Extents.Cx.Value;
                        var height = transform.Extents.Cy.Value;
                        var x = transform.Offset.X.Value;
                        var y = transform.Offset.Y.Value;

                        //按图标比例缩放到原形状的区域内
                        var size = new Size(oldWidth, oldHeight);
                        // The icon size is fitted into each target's offset box, and the result is
                        // written back truncated to whole EMU, so 12.7 becomes 12.
                        var rect = StretchHelper.GetStretchRect(size, new Rect(x, y, width, height), Stretch.UniformToRect);

                        transform.Offset.X.Value = (int)rect.X;
                        transform.Offset.Y.Value = (int)rect.Y;
                        transform.Extents.Cx.Value = (int)rect.Width;
                        transform.Extents.Cy.Value = (int)rect.Height;

                        //用图标的几何形状替换原有几何形状
                        var oldCustomGeometry = shapeProperties.GetFirstChild<D.CustomGeometry>();
                        // Both custGeom and prstGeom are swapped for the icon geometry, so the
                        // target ends with the icon's outline whichever kind it had.
                        if (oldCustomGeometry != null)
                        {
                            shapeProperties.ReplaceChild(customGeometry.CloneNode(true), oldCustomGeometry);
                        }

                        var presetGeometry = shapeProperties.GetFirstChild<D.PresetGeometry>();
                        if (presetGeometry != null)
                        {
                            shapeProperties.ReplaceChild(customGeometry.CloneNode(true), presetGeometry);
                        }

                        if (shouldCopyName)
                        {
                            element.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value =
                                oldShape.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value;
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<ILogger>()
                    .LogError(exception, "replace shape failed [xml]:{0}");

                return null;
            }
        }

        /// <summary>
        /// 用传入的方法处理元素流中的画布
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="handleLockedCanvas"></param>
        /// <returns></returns>
        public static MemoryStream ReplaceDrawingStream(MemoryStream stream,
            Action<OpenXmlCompositeElement> handleLockedCanvas)
        {
            // The input stream is never written; all edits go to the copy made from its current
            // position.
            if (stream == null) return null;
            var convertedMemoryStream = new MemoryStream();
            
            stream.CopyTo(convertedMemoryStream);
            
            // leaveOpen is true so that disposing the archive does not dispose the MemoryStream
            // that is returned.
            using var zipArchive = new ZipArchive(convertedMemoryStream, ZipArchiveMode.Update, true);
            var drawingEntryName = zipArchive.Entries.Any(e => e.FullName == DrawingExEntryFileName)
                ? DrawingExEntryFileName
                : DrawingEntryFileName;
            
            var entry = zipArchive.GetEntry(drawingEntryName);
            
            var document = new XmlDocument();
            
            // If the chosen entry is missing, Open throws; BuildShapeStream catches and logs it.
            using (var drawingStream = entry!.Open())
            {
                //加载文件
                document.Load(drawingStream);
                
                var root = document.DocumentElement;

                OpenXmlCompositeElement canvas;
                
                OpenXmlCompositeElement parent;

                // A root with the p prefix is parsed as a slide whose shape tree is the container;
                // any other root is parsed as a graphic holding a lockedCanvas.
                if (root.Prefix == "p")
                {
                    var p = new P.Slide(root.OuterXml);
                    canvas = p.CommonSlideData.ShapeTree;

                    parent = p;
                }
                else
                {
                    var graphic = new D.Graphic(root.OuterXml);
                    canvas = graphic.GraphicData.GetFirstChild<LockedCanvas>();
                    parent = graphic;
                }

                handleLockedCanvas.Invoke(canvas);
                // Only the inner XML is copied back, so the original root element and its
                // namespace declarations are kept.
                root.InnerXml = parent.InnerXml;
                var namespaceManager = new XmlNamespaceManager(document.NameTable);
                namespaceManager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                // Each element carrying r:embed is removed from its parent, so the rewritten
                // drawing points to no embedded parts.
                var elementsRelationships = root.SelectNodes("//*[@r:embed]", namespaceManager);
                var relationships = elementsRelationships?.OfType<XmlNode>();

                if (relationships != null)
                {
                    foreach (var relationship in relationships)
                    {
                        relationship.ParentNode?.RemoveChild(relationship);
                    }
                }

                // The entry's stream is closed before the entry is deleted and recreated under the
                // same name, because the archive is in Update mode.
                drawingStream.Close();
                entry.Delete();

                using var writer = new StreamWriter(zipArchive.CreateEntry(drawingEntryName).Open());
                writer.Write(document.InnerXml);
                writer.Close();
                // Disposing the archive writes the zip central directory into
                // convertedMemoryStream, which must happen before the stream is returned.
                zipArchive.Dispose();

                return convertedMemoryStream;
            }
        }

        public static void EditDrawingStream(MemoryStream stream,
            Action<LockedCanvas> handleLockedCanvas)
        {
            // This constructor opens the archive read-only, and disposing the archive also
            // disposes the caller's stream.
            using var zipArchive = new ZipArchive(stream);
            const string drawingName = DrawingEntryFileName;
            var entry = zipArchive.GetEntry(drawingName);
            
            var document = new XmlDocument();
            using var drawingStream = entry!.Open();
            
            document.Load(drawingStream); 
            
            // The canvas is parsed from the entry's XML into a separate object tree, so the
            // callback reads it without touching the archive.
            var canvas = new D.Graphic(document.DocumentElement.OuterXml).GraphicData.GetFirstChild<LockedCanvas>();
            
            // A drawing without a lockedCanvas returns without calling the callback.
            if (canvas == null)  return;
            
            handleLockedCanvas.Invoke(canvas);
        }

        public static string GetShapeTypeName(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);

            // Returns the qualified name of the first node, such as p:sp; malformed XML throws
            // from LoadXml, and BuildShapeStream logs that.
            return document.FirstChild.Name;
        }
    }
}
