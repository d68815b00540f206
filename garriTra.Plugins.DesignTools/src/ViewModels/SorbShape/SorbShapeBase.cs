/*
 * Lays out a selection as a chain. SortShape keeps the first shape in place and moves each later
 * one to the point the subclass computes from its predecessor. Left and Top are read live, so each
 * step sees the predecessor's new position. A range of zero or one shape stays untouched.
 */
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public abstract class SorbShapeBase
    {
        public abstract SorbShapeOrientation Orientation { get; }

        public void SortShape(ShapeRange shapeRange)
        {
            var orgShapes = shapeRange.Cast<Shape>().Select(shape => new SortShape(shape)).ToList();
            for (var i = 1; i < orgShapes.Count; i++)
            {
                var nextShape = orgShapes[i];
                var lastShape = orgShapes[i - 1];
                var translatePoint = GenerateNextShapePostion(lastShape, nextShape);
                nextShape.Shape.Left = (float)translatePoint.X;
                nextShape.Shape.Top = (float)translatePoint.Y;
            }
        }

        /// <summary>
        /// Returns the new Left and Top for currentShape, given lastShape's already final position.
        /// </summary>
        public abstract Point GenerateNextShapePostion(SortShape lastShape, SortShape currentShape);
    }
}
