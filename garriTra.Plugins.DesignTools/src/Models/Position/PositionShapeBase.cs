/*
 * Positioning strategy: it tags its mode, picks an anchor from the selection bounds, and fits
 * shapes into the chosen guide band.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public abstract class PositionShapeBase
    {
        public abstract PositionMode Mode { get; }

        public abstract Point GetSourcePoint(Rect source);

        public abstract void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target);
    }
}
