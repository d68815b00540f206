/*
 * Places a shape range on a slide. With no reference shape the range is centred on the slide.
 * Otherwise a lone shape sits 20 points below a wider reference, or to the right of a taller or
 * square one, and takes the reference's width or height.
 */
#nullable enable
#pragma warning disable CS8604 // Adjust Position can be null
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers;

public static class SmartDiagramHelper
{
    public static void ApplyPosition(ShapeRange shapeRange, Shape? relativeTo)
    {
        if (relativeTo is null)
        {
            shapeRange.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
            shapeRange.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
            return;
        }

        if (shapeRange.Count != 1) return;

        var shape = shapeRange[1];

        if (shape is null) return;
        
        // Example: a 300 by 100 reference at left 50, top 40 puts the shape at left 50, top 160,
        // width 300.
        if (relativeTo.Width > relativeTo.Height)
        {
            shape.Left = relativeTo.Left;
            shape.Top = relativeTo.Top + relativeTo.Height + 20F;
            shape.Width = relativeTo.Width;
        }
        else
        {
            shape.Left = relativeTo.Left + relativeTo.Width + 20F;
            shape.Top = relativeTo.Top;
            shape.Height = relativeTo.Height;
        }
    }
}
