/*
 * Positions an inserted shape range. Without a reference shape, it centers the range on the slide.
 * With one, it places a single shape 20 points beside the reference, and the reference's
 * proportions decide which side.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class SmartDiagramHelper
    {
        public static void ApplyPosition(ShapeRange shapeRange, Shape relativeTo)
        {
            if (relativeTo == null)
            {
                // Passing msoTrue aligns relative to the slide, not to the other shapes in the
                // range.
                shapeRange.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                shapeRange.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
                return;
            }

            if (shapeRange.Count != 1)
                return;

            var shape = shapeRange[1];

            if (shape == null)
                return;

            // Example: a 400x100 reference at left 50, top 60 puts the shape at left 50, top 180
            // (60+100+20) with width 400. A taller reference places the shape to its right and
            // matches its height instead.
            if (relativeTo.Width > relativeTo.Height)
            {
                shape.Left = relativeTo.Left;
                shape.Top = relativeTo.Top + relativeTo.Height + 20;
                shape.Width = relativeTo.Width;
            }
            else
            {
                shape.Left = relativeTo.Left + relativeTo.Width + 20;
                shape.Top = relativeTo.Top;
                shape.Height = relativeTo.Height;
            }
        }
    }
}
