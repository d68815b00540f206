// Stand-in for PowerPoint's interop assembly: the outlines of shapes. An AutoShape's nodes follow
// its kind and box; MergeShapes unites, combines, intersects, subtracts or fragments the shapes'
// outlines as polygons (curves are followed in short straight steps), with the Clipper2 library.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    internal static class Outline
    {
        /// <summary>Control points of a quarter ellipse drawn as one cubic curve, as a share of its radius.</summary>
        private const float Kappa = 0.5522848f;

        private const int CurveSteps = 16;

        /// <summary>
        /// The nodes of an AutoShape's outline in its unrotated box, the last closing on the first.
        /// Kinds without a drawing here take their box.
        /// </summary>
        internal static List<ShapeNodeImpl> AutoShapeNodes(ShapeImpl shape)
        {
            float l = shape.L, t = shape.T, w = shape.W, h = shape.H, cx = l + w / 2, cy = t + h / 2;
            var nodes = new List<ShapeNodeImpl>();
            void Line(float x, float y) => nodes.Add(new ShapeNodeImpl(MsoEditingType.msoEditingCorner, MsoSegmentType.msoSegmentLine, new[,] { { x, y } }));
            void Curve(float x1, float y1, float x2, float y2, float x3, float y3) =>
                nodes.Add(new ShapeNodeImpl(MsoEditingType.msoEditingCorner, MsoSegmentType.msoSegmentCurve, new[,] { { x1, y1 }, { x2, y2 }, { x3, y3 } }));
            switch (shape.AutoShape)
            {
                case MsoAutoShapeType.msoShapeOval:
                    float kx = w / 2 * Kappa, ky = h / 2 * Kappa;
                    Line(cx, t);
                    Curve(cx + kx, t, l + w, cy - ky, l + w, cy);
                    Curve(l + w, cy + ky, cx + kx, t + h, cx, t + h);
                    Curve(cx - kx, t + h, l, cy + ky, l, cy);
                    Curve(l, cy - ky, cx - kx, t, cx, t);
                    return nodes;
                case MsoAutoShapeType.msoShapeIsoscelesTriangle:
                    Line(cx, t);
                    Line(l + w, t + h);
                    Line(l, t + h);
                    break;
                case MsoAutoShapeType.msoShapeRightTriangle:
                    Line(l, t);
                    Line(l + w, t + h);
                    Line(l, t + h);
                    break;
                case MsoAutoShapeType.msoShapeDiamond:
                    Line(cx, t);
                    Line(l + w, cy);
                    Line(cx, t + h);
                    Line(l, cy);
                    break;
                default:
                    Line(l, t);
                    Line(l + w, t);
                    Line(l + w, t + h);
                    Line(l, t + h);
                    break;
            }
            Line(nodes[0].Xy[0, 0], nodes[0].Xy[0, 1]);
            return nodes;
        }

        /// <summary>
        /// The shape's outline on the slide: its nodes (an AutoShape's, or its box), flipped and
        /// turned about its centre. A node back on its path's first point closes that path.
        /// </summary>
        internal static PathsD Of(ShapeImpl shape)
        {
            var nodes = shape.NodesImpl.List.Count > 0 ? shape.NodesImpl.List : AutoShapeNodes(shape);
            var paths = new PathsD();
            PathD path = null;
            var last = new PointD(0, 0);
            foreach (var node in nodes)
            {
                var p = node.Xy;
                var end = new PointD(p[p.GetLength(0) - 1, 0], p[p.GetLength(0) - 1, 1]);
                if (path == null)
                {
                    path = new PathD { end };
                    paths.Add(path);
                    last = end;
                    continue;
                }
                if (p.GetLength(0) == 3)
                {
                    for (var i = 1; i < CurveSteps; i++)
                    {
                        path.Add(Bezier(last, p, i / (double)CurveSteps));
                    }
                }
                last = end;
                if (path.Count >= 3 && Math.Abs(end.x - path[0].x) < 0.001 && Math.Abs(end.y - path[0].y) < 0.001)
                {
                    path = null;
                    continue;
                }
                path.Add(end);
            }
            double cx = shape.L + shape.W / 2, cy = shape.T + shape.H / 2, angle = shape.Rotation * Math.PI / 180;
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            return new PathsD(paths.Select(each => new PathD(each.Select(point =>
            {
                var x = shape.HorizontalFlipValue ? 2 * cx - point.x : point.x;
                var y = shape.VerticalFlipValue ? 2 * cy - point.y : point.y;
                return new PointD(cx + (x - cx) * cos - (y - cy) * sin, cy + (x - cx) * sin + (y - cy) * cos);
            }))));
        }

        private static PointD Bezier(PointD from, float[,] p, double t)
        {
            double u = 1 - t, a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
            return new PointD(a * from.x + b * p[0, 0] + c * p[1, 0] + d * p[2, 0], a * from.y + b * p[0, 1] + c * p[1, 1] + d * p[2, 1]);
        }

        /// <summary>
        /// Merges the shapes (two or more, of one collection) as PowerPoint does: the result takes the
        /// primary shape's formatting and place in the stacking order, and is selected; the merged
        /// shapes are deleted. An empty result (shapes that do not meet) leaves nothing.
        /// </summary>
        internal static List<ShapeImpl> Merge(List<ShapeImpl> shapes, MsoMergeCmd command, ShapeImpl primary)
        {
            var owner = primary.Owner;
            var outlines = shapes.Select(Of).ToList();
            List<PathsD> pieces;
            switch (command)
            {
                case MsoMergeCmd.msoMergeUnion:
                    pieces = new List<PathsD> { Clipper.Union(new PathsD(outlines.SelectMany(o => o)), FillRule.NonZero) };
                    break;
                case MsoMergeCmd.msoMergeCombine:
                    pieces = new List<PathsD> { outlines.Skip(1).Aggregate(outlines[0], (all, next) => Clipper.Xor(all, next, FillRule.NonZero)) };
                    break;
                case MsoMergeCmd.msoMergeIntersect:
                    pieces = new List<PathsD> { outlines.Skip(1).Aggregate(outlines[0], (all, next) => Clipper.Intersect(all, next, FillRule.NonZero)) };
                    break;
                case MsoMergeCmd.msoMergeSubtract:
                    var others = Clipper.Union(new PathsD(outlines.Where((o, i) => shapes[i] != primary).SelectMany(o => o)), FillRule.NonZero);
                    pieces = new List<PathsD> { Clipper.Difference(Of(primary), others, FillRule.NonZero) };
                    break;
                case MsoMergeCmd.msoMergeFragment:
                    pieces = Fragments(outlines);
                    break;
                default:
                    throw Errors.Invalid("ShapeRange.MergeShapes", "The merge command is not valid.");
            }
            var at = owner.List.TakeWhile(s => s != primary).Count(s => !shapes.Contains(s));
            shapes.ForEach(s => s.Delete());
            var results = pieces.Where(p => Math.Abs(Clipper.Area(p)) > 0.01).Select(p => Result(primary, p)).ToList();
            owner.List.InsertRange(Math.Min(at, owner.List.Count), results);
            var window = owner.Pres.App.WindowOf(owner.Pres);
            if (results.Count > 0 && window != null && window.CurrentSlide == owner.Slide)
            {
                window.Sel.SelectShapes(results, true);
            }
            return results;
        }

        /// <summary>Every region the outlines cut each other into, one piece of one region each.</summary>
        private static List<PathsD> Fragments(List<PathsD> outlines)
        {
            var pieces = new List<PathsD>();
            foreach (var outline in outlines)
            {
                var next = new List<PathsD>();
                var rest = Clipper.Union(outline, FillRule.NonZero);
                foreach (var piece in pieces)
                {
                    next.Add(Clipper.Intersect(piece, outline, FillRule.NonZero));
                    next.Add(Clipper.Difference(piece, outline, FillRule.NonZero));
                    rest = Clipper.Difference(rest, piece, FillRule.NonZero);
                }
                next.Add(rest);
                pieces = next.SelectMany(Split).Where(p => Math.Abs(Clipper.Area(p)) > 0.01).ToList();
            }
            return pieces;
        }

        /// <summary>The separate regions of a polygon set: each outer path with the holes inside it.</summary>
        private static IEnumerable<PathsD> Split(PathsD paths)
        {
            foreach (var outer in paths.Where(Clipper.IsPositive))
            {
                var part = new PathsD { outer };
                part.AddRange(paths.Where(p => !Clipper.IsPositive(p) && Clipper.PointInPolygon(p[0], outer) != PointInPolygonResult.IsOutside));
                yield return part;
            }
        }

        /// <summary>A freeform (a picture stays a picture) with the primary shape's formatting and the given outline.</summary>
        private static ShapeImpl Result(ShapeImpl primary, PathsD paths)
        {
            var owner = primary.Owner;
            var shape = primary.Clone(owner);
            shape.IdValue = owner.AllocId();
            shape.Name = "Freeform " + (shape.IdValue - 1);
            var picture = primary.ShapeType == MsoShapeType.msoPicture || primary.ShapeType == MsoShapeType.msoLinkedPicture;
            shape.ShapeType = picture ? primary.ShapeType : MsoShapeType.msoFreeform;
            shape.AutoShape = MsoAutoShapeType.msoShapeNotPrimitive;
            shape.PlaceholderType = null;
            shape.Text = null;
            shape.Rotation = 0;
            shape.HorizontalFlipValue = shape.VerticalFlipValue = false;
            shape.AdjustmentsImpl.Values.Clear();
            var box = Clipper.GetBounds(paths);
            shape.L = (float)box.left;
            shape.T = (float)box.top;
            shape.W = (float)(box.right - box.left);
            shape.H = (float)(box.bottom - box.top);
            shape.NodesImpl.List.Clear();
            foreach (var path in paths)
            {
                foreach (var point in path.Concat(new[] { path[0] }))
                {
                    shape.NodesImpl.List.Add(new ShapeNodeImpl(MsoEditingType.msoEditingCorner, MsoSegmentType.msoSegmentLine, new[,] { { (float)point.x, (float)point.y } }));
                }
            }
            return shape;
        }
    }
}
