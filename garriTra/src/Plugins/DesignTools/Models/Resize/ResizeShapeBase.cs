/*
 * Resizes every shape in a PowerPoint range against one reference rectangle chosen by a
 * ResizeShapeMode. ResizeShapesManager holds one strategy per mode and picks the first one whose
 * Mode matches. That strategy captures the reference into its protected Area, and then Apply runs
 * on each shape. Strategies deriving from ResizeShapeWithShape take the rect of the range's last
 * shape, while those from ResizeShapeWithShapes take the rect of the whole range. Area lives on
 * the shared strategy instance, so SetRect must run before Apply, and each manager call replaces
 * it.
 */
using garriTra.Helpers.ShapesHelper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public abstract class ResizeShapeBase
    {
        protected Rect Area;
        public abstract ResizeShapeMode Mode { get; }

        public abstract void SetRect(ShapeRange shapeRange);

        public abstract void Apply(Shape itemShape);
    }

    public abstract class ResizeShapeWithShape : ResizeShapeBase
    {
        public override void SetRect(ShapeRange shapeRange)
        {
            // Last throws InvalidOperationException when the range holds no shapes; otherwise the
            // final shape in range order is the reference for Height, Width and Size.
            var shape = shapeRange.OfType<Shape>().ToList().Last();
            Area = shape.GetRect();
        }
    }

    public abstract class ResizeShapeWithShapes : ResizeShapeBase
    {
        public override void SetRect(ShapeRange shapeRange)
        {
            Area = shapeRange.GetRect();
        }
    }

    public class ResizeShapeBottom : ResizeShapeWithShapes
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Bottom;

        public override void Apply(Shape itemShape)
        {
            // Unlocking the aspect ratio keeps PowerPoint from rescaling Width when Height
            // changes.
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Moves the bottom edge to Area's bottom while the top stays fixed: Area.Top 100,
            // Area.Height 200 and shape Top 150 give Height 150, so the shape ends at 300.
            itemShape.Height = (float)(Area.Height - (itemShape.Top - Area.Top));
        }
    }

    public class ResizeShapeHeight : ResizeShapeWithShape
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Height;

        public override void Apply(Shape itemShape)
        {
            itemShape.Height = (float)Area.Height;
        }
    }

    public class ResizeShapeLeft : ResizeShapeWithShapes
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Left;

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Width is set before Left because it reads the current Left, so the right edge stays
            // put: Left 50, Width 30 and Area.Left 20 give Width 60 and Left 20, with the right
            // edge still at 80.
            itemShape.Width = (float)(itemShape.Left + itemShape.Width - Area.Left);
            itemShape.Left = (float)Area.Left;
        }
    }

    public class ResizeShapeRight : ResizeShapeWithShapes
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Right;

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Places the right edge at Area.Left plus Area.Width and leaves Left unchanged.
            itemShape.Width = (float)(Area.Width - (itemShape.Left - Area.Left));
        }
    }

    public class ResizeShapeSize : ResizeShapeWithShape
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Size;

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            itemShape.Width = (float)Area.Width;
            itemShape.Height = (float)Area.Height;
        }
    }

    public class ResizeShapesManager
    {
        private readonly List<ResizeShapeBase> resizeShapeCols;

        public ResizeShapesManager()
        {
            resizeShapeCols = new List<ResizeShapeBase>()
            {
                new ResizeShapeHeight(),
                new ResizeShapeWidth(),
                new ResizeShapeSize(),
                new ResizeShapeLeft(),
                new ResizeShapeTop(),
                new ResizeShapeRight(),
                new ResizeShapeBottom(),
            };
        }

        public void Apply(ShapeRange shapeRange, ResizeShapeMode mode)
        {
            var itemResizeShape = resizeShapeCols.FirstOrDefault(item =>
                                                                     item.Mode == mode);
            if (itemResizeShape == null)
                return;;
            var shapes = shapeRange.OfType<Shape>().ToList();
            // Area is captured once, before any shape changes, so every shape is measured against
            // the same original bounds.
            itemResizeShape.SetRect(shapeRange);
            foreach (var shape in shapes)
            {
                itemResizeShape.Apply(shape);
            }
        }
    }

    public class ResizeShapeTop : ResizeShapeWithShapes
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Top;

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Height is set first, from the current Top, so the bottom edge stays where it was
            // once Top moves to Area.Top.
            itemShape.Height = (float)((itemShape.Height + itemShape.Top) - Area.Top);
            itemShape.Top = (float)Area.Top;
        }
    }

    public class ResizeShapeWidth : ResizeShapeWithShape
    {
        public override ResizeShapeMode Mode { get; } = ResizeShapeMode.Width;

        public override void Apply(Shape itemShape)
        {
            itemShape.Width = (float)Area.Width;
        }
    }
}
