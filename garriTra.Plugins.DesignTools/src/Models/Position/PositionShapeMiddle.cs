/*
 * Centers a selection vertically in the band between the two y stops around its center, shifting
 * every shape by one offset so their layout is kept.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeMiddle : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            return source.GetCenter();
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // With band 0–540, source Y 100 and height 40: 0 + (540 - 40) / 2 - 100 = 150, which
            // puts the middle at 270.
            var space = target.Y + (target.Height - source.Height) / 2 - source.Y;
            foreach (Shape shape in shapeRange)
            {
                shape.Top = (float)(shape.GetRect().Top + space);
            }
        }

        public PositionShapeMiddle()
        {
            Mode = PositionMode.Middle;
        }
    }
}
