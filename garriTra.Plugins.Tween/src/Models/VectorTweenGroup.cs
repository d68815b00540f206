/*
 * Tweens between two vector shapes by interpolating the positions of their path nodes.
 * VectorTweenGroup enables itself only when both shapes are an accepted type and neither holds
 * text, and it holds one NodesTweenItem. That item first stores the two shapes through
 * SetTweenShape. SetTweenCount then reads both node lists, pads the shorter one so the lists pair
 * up by index, and computes per-node steps. Apply rebuilds a freeform from the interpolated nodes
 * for an index and puts it in place of the passed shape, so the calls must come in that order.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.ComHelper;

namespace garriTra.Plugins.Tween.Models
{
    public class VectorTweenGroup : TweenGroup
    {
        /// <summary>
        /// Shape types that can take part in a vector tween; any other type on either side disables
        /// the group.
        /// </summary>
        private static readonly List<MsoShapeType> AllowShapeTypes = new List<MsoShapeType>()
        {
            MsoShapeType.msoAutoShape,
            MsoShapeType.msoLine,
            MsoShapeType.msoFreeform
        };

        public VectorTweenGroup()
            : base(GroupType.Vector)
        {
            this.Children = new ObservableCollection<ITweenItem>()
            {
                new NodesTweenItem()
            };
        }

        /// <summary>
        /// Returns true only when both types are allowed and neither shape has text; HasText is
        /// read only when the shape reports a text frame, because of the short-circuit.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            bool isAllowType = AllowShapeTypes.Contains(startShape.Type) && AllowShapeTypes.Contains(endShape.Type);
            if(isAllowType)
            {
                bool isAllowText = startShape.HasTextFrame == MsoTriState.msoFalse || startShape.TextFrame.HasText == MsoTriState.msoFalse;
                if(isAllowText)
                {
                    return endShape.HasTextFrame == MsoTriState.msoFalse || endShape.TextFrame.HasText == MsoTriState.msoFalse;
                }
            }
            return false;
        }

        #region TweenItem
        /// <summary>
        /// One node's X/Y and segment kind. In StepValue the X and Y hold per-step deltas rather
        /// than positions.
        /// </summary>
        public struct ShapeNodeInfo
        {
            private readonly double _X;
            private readonly double _Y;
            private readonly MsoSegmentType _SegmentType;
            private readonly MsoEditingType _EditingType;

            public ShapeNodeInfo(double x, double y, MsoSegmentType segmentType, MsoEditingType editingType)
            {
                _X = x;
                _Y = y;
                _SegmentType = segmentType;
                _EditingType = editingType;
            }

            public double X => _X;
            public double Y => _Y;
            public MsoSegmentType SegmentType => _SegmentType;
            public MsoEditingType EditingType => _EditingType;
        }

        public class NodesTweenItem : TweenItem<List<ShapeNodeInfo>, List<ShapeNodeInfo>>
        {
            private Shape EndShape;

            private bool CanTween;

            private Shape StartShape;

            public NodesTweenItem() : base(PropertyType.VectorNodes)
            {
                IsChecked = false;
            }

            private IEnumerable<ShapeNodeInfo> EnumerateShapeNode(Shape shape)
            {
                // OfType gives a typed sequence over the COM Nodes collection.
                var shapeNodes = shape.Nodes.OfType<ShapeNode>();
                foreach (ShapeNode item in shapeNodes)
                {
                    MsoSegmentType segmentType;
                    // If reading SegmentType throws, the node is treated as a straight line
                    // segment.
                    try
                    {
                        segmentType = item.SegmentType;
                    }
                    catch
                    {
                        segmentType = MsoSegmentType.msoSegmentLine;
                    }
                    MsoEditingType editingType;
                    try
                    {
                        editingType = item.EditingType;
                    }
                    catch
                    {
                        editingType = MsoEditingType.msoEditingCorner;
                    }
                    // Points is a two-dimensional array indexed from 1, so [1,1] is the node's X
                    // and [1,2] its Y.
                    var coordinates = (float[,])item.Points;
                    yield return new ShapeNodeInfo(coordinates[1, 1], coordinates[1, 2], segmentType, editingType);
                }
            }

            public override void SetTweenShape(Shape startShapeObj, Shape endShapeObj)
            {
                StartShape = startShapeObj;
                EndShape = endShapeObj;
            }

            public override void SetTweenCount(int tweenCount)
            {
                // Both shapes go through NodesHelper.ConvertToFreeform before their node counts
                // are read.
                NodesHelper.ConvertToFreeform(StartShape);
                NodesHelper.ConvertToFreeform(EndShape);

                // When either shape has 1000 or more nodes, StartValue and EndValue are left unset
                // and Apply returns without changing the shape.
                CanTween = StartShape.Nodes.Count < 1000 && EndShape.Nodes.Count < 1000;
                if (!CanTween)
                {
                    return;
                }

                StartValue = EnumerateShapeNode(StartShape).ToList();
                EndValue = EnumerateShapeNode(EndShape).ToList();

                int start = StartValue.Count;
                int end = EndValue.Count;
                // Example: start has 5 nodes and end has 3, so two copies of EndValue[0] are
                // inserted at index 1, giving 5 nodes that pair by index. The copies are corner
                // line nodes lying on the first point.
                if (start > end)
                {
                    var last = EndValue[0];
                    var node = new ShapeNodeInfo(last.X, last.Y, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner);

                    // Enumerable.Range only supplies the count (start - end); every inserted
                    // element is the same node.
                    EndValue.InsertRange(1, Enumerable.Range(end, start - end).Select(a => node));
                }

                if (start < end)
                {
                    var last = StartValue[0];
                    var node = new ShapeNodeInfo(last.X, last.Y, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner);
                    StartValue.InsertRange(1, Enumerable.Range(start, end - start).Select(a => node));
                }

                // Each step is (end - start) / tweenCount per coordinate. For example, X going
                // from 10 to 40 with tweenCount 3 gives a step of 10.
                var stepValue = new List<ShapeNodeInfo>();
                for (int i = 0; i < StartValue.Count; i++)
                {
                    var start_ = StartValue[i];
                    var end_ = EndValue[i];
                    var dx = (end_.X - start_.X) / tweenCount;
                    var dy = (end_.Y - start_.Y) / tweenCount;
                    var nextNode = new ShapeNodeInfo(dx, dy, start_.SegmentType, start_.EditingType);
                    stepValue.Add(nextNode);
                }
                StepValue = stepValue;
            }

            /// <summary>
            /// Position for a frame is start + index * step. With the numbers above, index 0 gives
            /// 10 and index 3 gives 40. Segment kinds always come from the start nodes.
            /// </summary>
            public override List<ShapeNodeInfo> GetTweenValue(int index)
            {
                var list = new List<ShapeNodeInfo>();
                for (int i = 0; i < StartValue.Count; i++)
                {
                    var start = StartValue[i];
                    var step = StepValue[i];
                    var x = start.X + index * step.X;
                    var y = start.Y + index * step.Y;
                    var newNode = new ShapeNodeInfo(x, y, start.SegmentType, start.EditingType);
                    list.Add(newNode);
                }
                return list;
            }

            public override void Apply(ref Shape shape, int index)
            {
                if(!CanTween)
                {
                    return;
                }

                #region Apply
                // The bounds are captured before the shape is deleted, so the rebuilt freeform can
                // be given the same rectangle.
                var shapeRect = PositionHelper.GetRect(shape);

                // Copies the shape's formatting; shape.Apply at the end pastes it onto the new
                // freeform.
                shape.PickUp();
                // The Shapes collection is read from the parent by property name, so the parent
                // does not have to be a Slide.
                var shapes = InvokeHelper.InvokeGetProperty<Shapes>(shape.Parent, nameof(Slide.Shapes), true);
                var nodes = GetTweenValue(index);
                var fb = shapes.BuildFreeform(MsoEditingType.msoEditingCorner, (float)nodes[0].X, (float)nodes[0].Y);
                for (var i = 1; i < nodes.Count; i++)
                {
                    var node = nodes[i];
                    // A non-line node starts a curve that uses this node and the next two as its
                    // three points, and i += 2 skips them. For example, a curve at i=1 uses nodes
                    // 1 to 3, and the loop resumes at i=4.
                    if (node.SegmentType != MsoSegmentType.msoSegmentLine)
                    {
                        var x1 = nodes[i + 1];
                        var x2 = nodes[i + 2];
                        fb.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingCorner, (float)node.X, (float)node.Y, (float)x1.X, (float)x1.Y, (float)x2.X, (float)x2.Y);
                        i += 2;
                    }
                    else
                    {
                        // A line segment uses only the first coordinate pair, and the zeros fill
                        // the unused curve arguments.
                        fb.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, (float)node.X, (float)node.Y, 0, 0, 0, 0);
                    }
                }

                // The old shape is deleted and the ref parameter is reassigned, so the caller
                // receives the new freeform.
                shape.Delete();
                shape = fb.ConvertToShape();
                PositionHelper.RestoreRect(shape, shapeRect);
                shape.Apply();
                #endregion
            }
        }
        #endregion
    }
}
