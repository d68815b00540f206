/*
 * Provides helpers for merging PowerPoint shapes. TryMergesShape maps a merge command to a ribbon
 * command and runs it, falling back to the object-model merge when that throws.
 * ReleaseCompoundPath splits a freeform whose custom geometry holds several closed subpaths into
 * separate shapes. It copies the shape, rewrites the drawing XML on the clipboard so each subpath
 * becomes its own shape, and pastes the result into the same container. It then fits the result to
 * the original bounds and deletes the original.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Vanara.Extensions.Reflection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace garriTra.Helpers.ShapesHelper
{
  public static class MergeShapesHelper
  {
    /// <summary>
    /// Runs the ribbon command for mergeCmd through ExecuteMso, which acts on the application's
    /// current selection rather than on shapeRange; primaryShape is used only by the fallback.
    /// </summary>
    public static void TryMergesShape(
      this ShapeRange shapeRange,
      MsoMergeCmd mergeCmd,
      Shape primaryShape = null)
    {
      try
      {
        var application = shapeRange.Application;
        string method;
        switch (mergeCmd)
        {
          case MsoMergeCmd.msoMergeUnion:
            method = "Union";
            break;
          case MsoMergeCmd.msoMergeCombine:
            method = "Combine";
            break;
          case MsoMergeCmd.msoMergeIntersect:
            method = "Intersect";
            break;
          case MsoMergeCmd.msoMergeSubtract:
            method = "Subtract";
            break;
          case MsoMergeCmd.msoMergeFragment:
            method = "Fragment";
            break;
          default:
            method = null;
            break;
        }
        // An unmapped command or a missing application returns without merging and without trying
        // the fallback.
        if (method == null || application == null)
          return;
        application.CommandBars.ExecuteMso(method);
      }
      catch (Exception)
      {
        // Reached only when something in the try throws, such as ExecuteMso; the merge then runs
        // on shapeRange itself.
        shapeRange.MergeShapes(mergeCmd, primaryShape);
      }
    }

    public static void ReleaseCompoundPath(Shape shape)
    {
      // The container is read first because the pieces are pasted into it after the original shape
      // is deleted.
      Microsoft.Office.Interop.PowerPoint.Shapes container = ((object)shape.Parent).GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>("_Container");
      if (shape.Type == MsoShapeType.msoAutoShape)
      {
        // Inserting after the last node and then deleting the last node removes the node just
        // added, so the outline stays as it was; shape.Type is read again right after.
        shape.Nodes.Insert(shape.Nodes.Count, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
        shape.Nodes.Delete(shape.Nodes.Count);
      }
      if (shape.Type != MsoShapeType.msoFreeform)
        return;
      // Bounds are saved before copying so the pasted result can be put back at the same place and
      // size.
      System.Windows.Rect boundRect = new System.Windows.Rect(shape.Left, shape.Top, shape.Width, shape.Height);
      shape.Copy();
      System.Windows.Forms.IDataObject clipboardData = System.Windows.Forms.Clipboard.GetDataObject();
      using (MemoryStream dataObject = clipboardData?.GetData("SlidesXML") as MemoryStream)
      {
        // Without SlidesXML data on the clipboard, nothing is changed.
        if (dataObject == null)
          return;
        // The callback edits the drawing canvas taken from the copied data, and the rewritten
        // stream is what gets pasted below.
        using (MemoryStream clipboardStream = ShapeHelper.ReplaceDrawingStream(dataObject, (Action<OpenXmlCompositeElement>) (canvas =>
        {
          DocumentFormat.OpenXml.Drawing.Shape sourceShape = canvas.GetFirstChild<DocumentFormat.OpenXml.Drawing.Shape>();
          ShapeProperties shapeProperties = sourceShape.ShapeProperties;
          Transform2D transform2D = shapeProperties.Transform2D;
          long offsetX = transform2D.Offset.X.Value;
          long offsetY = transform2D.Offset.Y.Value;
          long extentX = transform2D.Extents.Cx.Value;
          long extentY = transform2D.Extents.Cy.Value;
          CustomGeometry customGeometry = shapeProperties.GetFirstChild<CustomGeometry>();
          // Returning here leaves the source shape on the canvas, so the paste yields an unchanged
          // copy.
          if (customGeometry == null)
            return;
          IEnumerable<DocumentFormat.OpenXml.Drawing.Path> paths = customGeometry.PathList?.Descendants<DocumentFormat.OpenXml.Drawing.Path>();
          if (paths != null)
          {
            foreach (DocumentFormat.OpenXml.Drawing.Path path in paths)
            {
              if (path.Width != null)
              {
                long pathWidth = path.Width.Value;
                // The ratios turn path units into EMU; a path width of 1000 in an extent of
                // 2000000 gives scaleX 2000.
                double scaleX = (double) extentX / (double) pathWidth;
                double scaleY = (double) extentY / (double) path.Height.Value;
                // MoreLinq Split breaks the children at each CloseShapePath and drops the
                // separators, so each group is one subpath without its close element.
                List<List<OpenXmlElement>> pathGroups = ((IEnumerable<List<OpenXmlElement>>) path.ChildElements.Split<OpenXmlElement>(new Func<OpenXmlElement, bool>(cp =>
                {
                  DocumentFormat.OpenXml.Drawing.CloseShapePath closeShapePath = cp as DocumentFormat.OpenXml.Drawing.CloseShapePath;
                  return (object) closeShapePath != null;
                })).Select<IEnumerable<OpenXmlElement>, List<OpenXmlElement>>((Func<IEnumerable<OpenXmlElement>, List<OpenXmlElement>>) (cp => cp.ToList<OpenXmlElement>()))).ToList<List<OpenXmlElement>>();
                if (sourceShape != null)
                {
                  // The template keeps the source's properties but has an empty path list and new,
                  // empty locks; each group gets its own clone of it.
                  DocumentFormat.OpenXml.Drawing.Shape template = (DocumentFormat.OpenXml.Drawing.Shape) sourceShape.CloneNode(true);
                  template.ShapeProperties.GetFirstChild<CustomGeometry>().PathList.RemoveAllChildren();
                  template.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = new ShapeLocks();
                  foreach (List<OpenXmlElement> pathGroup in pathGroups)
                  {
                    var points = pathGroup.SelectMany<OpenXmlElement, DocumentFormat.OpenXml.Drawing.Point>((Func<OpenXmlElement, IEnumerable<DocumentFormat.OpenXml.Drawing.Point>>) (e => e.Descendants<DocumentFormat.OpenXml.Drawing.Point>())).ToList<DocumentFormat.OpenXml.Drawing.Point>();
                    var xs = points.Select<DocumentFormat.OpenXml.Drawing.Point, int>((Func<DocumentFormat.OpenXml.Drawing.Point, int>) (point => int.Parse(point.X.Value))).ToList<int>();
                    var ys = points.Select<DocumentFormat.OpenXml.Drawing.Point, int>((Func<DocumentFormat.OpenXml.Drawing.Point, int>) (point => int.Parse(point.Y.Value))).ToList<int>();
                    // This is the group's bounding box in path units; with x running from 100 to
                    // 400, minX is 100 and outlineWidth is 300.
                    int minX = xs.Min();
                    int maxX = xs.Max();
                    int maxY = ys.Max();
                    int minY = ys.Min();
                    int outlineWidth = maxX - minX;
                    int outlineHeight = maxY - minY;
                    // Points are shifted in place on the source elements so the group starts at
                    // 0,0; the clones made further down copy the shifted values.
                    foreach (DocumentFormat.OpenXml.Drawing.Point point in points)
                    {
                      StringValue x = point.X;
                      int val1 = (int) (long.Parse(point.X.Value) - minX);
                      x.Value = val1.ToString();
                      StringValue y = point.Y;
                      int val2 = (int) (long.Parse(point.Y.Value) - minY);
                      y.Value = val2.ToString();
                    }
                    DocumentFormat.OpenXml.Drawing.Shape outlineShape = (DocumentFormat.OpenXml.Drawing.Shape) template.CloneNode(true);
                    // The width ratio scales X and the height ratio scales Y, so the placement
                    // holds when the path scales differently in the two directions.
                    outlineShape.ShapeProperties.Transform2D.Offset.X.Value = (long) (offsetX + minX * scaleX);
                    outlineShape.ShapeProperties.Transform2D.Offset.Y.Value = (long) (offsetY + minY * scaleY);
                    // Continuing the example with scaleX 2000, offset X grows by 200000 and Cx
                    // becomes 600000 EMU.
                    outlineShape.ShapeProperties.Transform2D.Extents.Cx.Value = (long) (outlineWidth * scaleX);
                    outlineShape.ShapeProperties.Transform2D.Extents.Cy.Value = (long) (outlineHeight * scaleY);
                    DocumentFormat.OpenXml.Drawing.Path outlinePath = outlineShape.ShapeProperties.GetFirstChild<CustomGeometry>().PathList.AppendChild<DocumentFormat.OpenXml.Drawing.Path>(new DocumentFormat.OpenXml.Drawing.Path());
                    // The path size matches the shifted coordinates, so 0 to 300 spans the new
                    // extent.
                    outlinePath.Width = outlineWidth;
                    outlinePath.Height = outlineHeight;
                    foreach (OpenXmlElement openXmlElement in pathGroup)
                      outlinePath.AppendChild<OpenXmlElement>(openXmlElement.CloneNode(true));
                    // Split removed the close elements, so a group whose index is below the path's
                    // count of closes had one after it and gets it back.
                    if (pathGroups.IndexOf(pathGroup) < path.Elements<DocumentFormat.OpenXml.Drawing.CloseShapePath>().Count())
                      outlinePath.AppendChild<DocumentFormat.OpenXml.Drawing.CloseShapePath>(new DocumentFormat.OpenXml.Drawing.CloseShapePath());
                    canvas.AppendChild<DocumentFormat.OpenXml.Drawing.Shape>(outlineShape);
                  }
                }
              }
            }
          }
          // Removing the source leaves only the piece shapes on the canvas.
          canvas.RemoveChild<DocumentFormat.OpenXml.Drawing.Shape>(sourceShape);
        })))
        {
          System.Windows.Forms.Clipboard.SetData("SlidesXML", clipboardStream);

          // 粘贴合并后的形状
          ShapeRange pastedShapes = container.Paste();
          // Several pieces are grouped so that one shape can take the saved bounds; the pasted
          // range is indexed from 1.
          Shape pastedShape = pastedShapes.Count > 1 ? pastedShapes.Group() : pastedShapes[1];
          pastedShape.Left = (float) boundRect.Left;
          pastedShape.Top = (float) boundRect.Top;
          pastedShape.Width = (float) boundRect.Width;
          pastedShape.Height = (float) boundRect.Height;

          // 删除原始形状
          shape.Delete();
        }
      }
    }
  }
}
