/*
 * Centers a selection horizontally in the band between the two x stops around its center, shifting
 * every shape by one offset so their layout is kept.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeCenter : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            return source.GetCenter();
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // With band 0–200, source X 30 and width 40: 0 + (200 - 40) / 2 - 30 = 50, so the
            // selection's center lands on 100.
            var space = target.X + (target.Width - source.Width) / 2 - source.X;
            foreach (Shape shape in shapeRange)
            {
                shape.Left = (float)(shape.GetRect().Left + space);
            }
        }

        public PositionShapeCenter()
        {
            Mode = PositionMode.Center;
        }
    }
}
