/*
 * Filters shapes down to the placeholders of one placeholder type. The Office Core range overload
 * enumerates its items as PowerPoint shapes and hands them to the sequence overload.
 */
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Helpers.ShapesHelper
{
    public static class PlaceholderHelper
    {
        public static IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetPlaceholderShapes(this Microsoft.Office.Core.ShapeRange shapeRange, PpPlaceholderType placeholderType)
        {
            return shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().GetPlaceholderShapes(placeholderType);
        }

        public static IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetPlaceholderShapes(this IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> shapes, PpPlaceholderType placeholderType)
        {
            // The filter is lazy, so the shapes are checked again each time the result is
            // enumerated.
            return shapes.Where(shape => shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.Type == placeholderType);
        }
    }
}
