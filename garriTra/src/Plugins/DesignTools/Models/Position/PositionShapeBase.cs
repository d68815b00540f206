/*
 * Declares the contract for positioning a shape range: each mode picks a point from the source
 * rect and applies a target rect.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public abstract class PositionShapeBase
    {
        public abstract PositionMode Mode { get; }

        public abstract Point GetSourcePoint(Rect source);

        public abstract void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target);
    }
}
