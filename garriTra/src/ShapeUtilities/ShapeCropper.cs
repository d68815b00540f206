/*
 * Crops a PowerPoint shape down to the area its content actually covers, choosing one of two
 * approaches by the host application's version. Versions above 14 intersect the shape with a
 * rectangle of its own bounds. Older versions copy the shape, paste it back as an enhanced
 * metafile and keep the ungrouped drawing. Both approaches run through RunUnrotated, which clears
 * the shape's rotation first and reapplies it to whatever range the approach returns. On success
 * the original shape is replaced by the result.
 */
using System;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using Vanara.Extensions.Reflection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;

namespace ShapeUtilities;


internal static class ShapeCropper
{
    internal static void ApplyShapeAutoSize(Shape shape)
    {
        // The version is cast to int and compared, so 15 and above take the merge path and
        // anything else falls back to the metafile round trip.
        if ((int)shape.Application.GetVersion() > 14)
        {
            CropByMerge(shape);
            return;
        }

        CropByPicture(shape);
    }

    private static void CropByPicture(Shape shape)
    {
        RunUnrotated(shape, () => CreateCroppedRange(shape));
    }

    private static void CropByMerge(Shape shape)
    {
        RunUnrotated(shape, () => MergeShapes(shape));
    }

    private static void RunUnrotated(Shape shape, Func<ShapeRange?> action)
    {
        // Rotation is zeroed so the action works on axis-aligned bounds, and it is set again on
        // the range the action returns.
        var rotation = shape.Rotation;
        shape.Rotation = 0f;
        var shapeRange = action();

        if (shapeRange is null) return;

        shapeRange.Rotation = rotation;
    }

    private static ShapeRange? CreateCroppedRange(Shape targetShape)
    {
        // The parent's Child property is read by reflection to reach the Shapes collection that
        // the paste goes into.
        var shapes = ((object)targetShape.Parent).GetPropertyValue<Shapes>(nameof(Shape.Child));

        targetShape.Shadow.Visible = MsoTriState.msoFalse;
        targetShape.Line.Visible = MsoTriState.msoFalse;
        targetShape.TextFrame.MarginLeft = 0f;
        targetShape.TextFrame.MarginRight = 0f;
        targetShape.TextFrame.MarginTop = 0f;
        targetShape.TextFrame.MarginBottom = 0f;
        // With no margins, outline or wrapping, the shape is sized to a single line of its text
        // before it is copied.
        targetShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
        targetShape.TextFrame.WordWrap = MsoTriState.msoFalse;
        targetShape.TextEffect.PresetShape = MsoPresetTextEffectShape.msoTextEffectShapePlainText;
        var rect = targetShape.GetRect();
        targetShape.Copy();
        var shapeRange = shapes?.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile, MsoTriState.msoFalse, "", 0, "", MsoTriState.msoFalse);
        var groupItems = shapeRange?.Ungroup()?.GroupItems;

        // The ungrouped metafile must yield at least two items; otherwise nothing is replaced and
        // null is returned.
        if (groupItems is null || groupItems.Count < 2) return null;
        var shape = groupItems[groupItems.Count];
        // Only the last item is kept, and the loop runs downward so that each deletion does not
        // shift the indexes still to be visited.
        for (var i = groupItems.Count - 1; i >= 1; i--) groupItems[i]!.Delete();
        shape.Shadow.Visible = MsoTriState.msoTrue;
        shape.Shadow.Visible = MsoTriState.msoFalse;
        var widthRatio = 1.0;
        try
        {
            using var fontFamily = new System.Drawing.FontFamily(targetShape.TextFrame.TextRange.Font.Name);
            var descent = fontFamily.GetCellDescent(System.Drawing.FontStyle.Regular);
            _ = fontFamily.GetCellAscent(System.Drawing.FontStyle.Regular);
            var emHeight = fontFamily.GetEmHeight(System.Drawing.FontStyle.Regular);
            _ = fontFamily.GetLineSpacing(System.Drawing.FontStyle.Regular);
            // This is the ratio of em height to descent, for example 2048 / 434 ≈ 4.72; if the
            // font cannot be loaded, the error is logged and the ratio stays 1.0, which keeps the
            // original width.
            widthRatio = (double)emHeight / (double)descent;
        }
        catch (Exception ex)
        {
            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, nameof(CreateCroppedRange));
        }

        // The kept item takes the original position and size, and its width is then scaled from
        // the original shape's width before that shape is deleted.
        shape.RestoreRect(rect);
        shape.Width = (float)(targetShape.Width * widthRatio);
        targetShape.Delete();
        // Returns the range of all shapes in the collection that holds the result, so the rotation
        // is reapplied to each of them.
        return ((object?)shape.Parent)?.GetPropertyValue<Shapes>(nameof(Shape.Child))?.Range();
    }
    
    private static ShapeRange? MergeShapes(Shape targetShape)
    {
        var shapes = ((object)targetShape.Parent).GetPropertyValue<Shapes>(nameof(Shape.Child));
        var rect = targetShape.GetRect();
        // A fresh GUID name lets Range pick out this shape by name without matching any other
        // shape.
        var name = Guid.NewGuid().ToString();
        targetShape.Name = name;
        targetShape.LockAspectRatio = MsoTriState.msoTrue;
        // The rectangle covers exactly the shape's saved bounds, and its aspect ratio is left
        // unlocked.
        var shape = shapes?.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
        var rectangleName = shape?.Name;
        if (shape is not null) shape.LockAspectRatio = MsoTriState.msoFalse;
        // Without a Shapes collection nothing is merged and null is returned.
        if (shapes == null) return null;
        var shapeRange = shapes.Range(new[] { name, rectangleName });
        // Intersect keeps only the area the picture shares with a rectangle of its own bounds.
        // The merge deletes both shapes and selects its result.
        var application = targetShape.Application;
        shapeRange?.MergeShapes(MsoMergeCmd.msoMergeIntersect, targetShape);
        // The merged result is read back through the active window's selection.
        return application.ActiveWindow.Selection.ShapeRange;
    }
}
