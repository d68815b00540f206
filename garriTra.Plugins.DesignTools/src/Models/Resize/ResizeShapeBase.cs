/*
 * Base for resize strategies. SetRect stores the reference rectangle in Area, then Apply uses it
 * for each shape, so SetRect must run first.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public abstract class ResizeShapeBase
    {
        protected Rect Area;

        public abstract ResizeShapeMode Mode { get; }

        public abstract void SetRect(ShapeRange shapeRange);

        public abstract void Apply(Shape itemShape);
    }
}
