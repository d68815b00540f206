/*
 * Morphs one vector shape's outline into another's in PowerPoint. The group is enabled only when
 * both shapes are auto shapes, lines or freeforms without text, and it holds one item that does
 * the work. That item reads each shape's nodes and pads the shorter node list so both lists have
 * the same length. It then computes a per-step offset for each node and, for a given index,
 * rebuilds the shape as a freeform from the interpolated nodes. SetTweenShape must come first,
 * then SetTweenCount, before GetTweenValue or Apply are used.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Vanara.Extensions.Reflection;
using System.Windows;
using garriTra.Helpers.ShapesHelper;

namespace garriTra.Plugins.Tween.Models
{
    public class VectorTweenGroup : TweenGroup
    {
        public VectorTweenGroup() : base(GroupType.Vector)
        {
            // The group always starts with exactly one child, the node tween item.
            Children = new ObservableCollection<ITweenItem> { new NodesTweenItem() };

        }

        /// <summary>
        /// Only these shape types count as vector shapes for this group.
        /// </summary>
        private static readonly List<MsoShapeType> _supportedShape = new List<MsoShapeType>
        {
            MsoShapeType.msoAutoShape,
            MsoShapeType.msoLine,
            MsoShapeType.msoFreeform
        };
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            bool startShapeCheck = _supportedShape.Contains(startShape.Type);
            bool endShapeCheck = _supportedShape.Contains(endShape.Type);
            if (startShapeCheck && endShapeCheck)
            {
                // A shape passes the text test if it has no text frame or its frame is empty; both
                // shapes must pass, otherwise the method falls through and returns false.
                if (startShape.HasTextFrame == MsoTriState.msoFalse || startShape.TextFrame.HasText == MsoTriState.msoFalse)
                {
                    return endShape.HasTextFrame == MsoTriState.msoFalse || endShape.TextFrame.HasText == MsoTriState.msoFalse;
                }
            }
            return false;
        }


        public struct ShapeNodeInfo
        {
            public ShapeNodeInfo(double x, double y, MsoSegmentType segmentType, MsoEditingType editingType)
            {
                X = x;
                Y = y;
                SegmentType = segmentType;
                EditingType = editingType;
            }

            public double X { get; }
            public double Y { get; }
            public MsoSegmentType SegmentType { get; }
            public MsoEditingType EditingType { get; }

        }
        public class NodesTweenItem : TweenItem<List<ShapeNodeInfo>, List<ShapeNodeInfo>>
        {
            private Shape _startShapeObj, _endShapeObj;
            /// <summary>
            /// Stays false until SetTweenCount finds both shapes under the node limit; Apply does
            /// nothing while it is false.
            /// </summary>
            private bool isTweenable;
            public NodesTweenItem()
                : base(PropertyType.VectorNodes)
            {
                IsChecked = false;

            }
            private IEnumerable<ShapeNodeInfo> GetShapeNodeInfo(Shape shape)
            {
                // Lazily yields one entry per node, in the shape's node order.
                foreach (var shapeNode in shape.Nodes.OfType<ShapeNode>())
                {
                    MsoSegmentType segmentType;
                    // Reading the segment or editing type can throw, so these fall back to a
                    // straight line and a corner node.
                    try
                    {
                        segmentType = shapeNode.SegmentType;
                    }
                    catch
                    {
                        segmentType = MsoSegmentType.msoSegmentLine;
                    }

                    MsoEditingType editingType;
                    try
                    {
                        editingType = shapeNode.EditingType;
                    }
                    catch
                    {
                        editingType = MsoEditingType.msoEditingCorner;
                    }

                    // Points is a one-based two-dimensional array; only the first point's x and y
                    // are kept.
                    var points = (float[,])shapeNode.Points;
                    yield return new ShapeNodeInfo(points[1, 1], points[1, 2], segmentType, editingType);
                }
            }


            public override void SetTweenShape(Shape startShapeObj, Shape endShapeObj)
            {
                _startShapeObj = startShapeObj;
                _endShapeObj = endShapeObj;
            }

            public override void SetTweenCount(int tweenCount)
            {
                if (_startShapeObj == null)
                {
                    throw new NullReferenceException($"{nameof(_startShapeObj)} is null.");
                }

                if (_endShapeObj == null)
                {
                    throw new NullReferenceException($"{nameof(_endShapeObj)} is null.");
                }

                // Shapes with 1000 or more nodes are skipped, and StartValue, EndValue and
                // StepValue are then left unset.
                isTweenable = _startShapeObj.Nodes.Count < 1000 && _endShapeObj.Nodes.Count < 1000;

                if (!isTweenable)
                {
                    return;
                }
                StartValue = GetShapeNodeInfo(_startShapeObj).ToList();
                EndValue = GetShapeNodeInfo(_endShapeObj).ToList();


                int snodeCount = StartValue.Count;
                int enodeCount = EndValue.Count;
                // Pads the shorter list with copies of its first node, inserted after index 0, as
                // straight corner nodes. Example: 5 start nodes and 3 end nodes gives Range(3, 2),
                // so two copies go in at index 1 and the end list grows to 5. Only one of the two
                // branches can run, because the counts are taken before padding.
                if (snodeCount > enodeCount)
                {
                    var firstNode = new ShapeNodeInfo(EndValue[0].X, EndValue[0].Y, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner);
                    EndValue.InsertRange(1, Enumerable.Range(enodeCount, snodeCount - enodeCount).Select(x => firstNode));
                }

                if (snodeCount < enodeCount)
                {
                    var firstNode = new ShapeNodeInfo(StartValue[0].X, StartValue[0].Y, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner);
                    StartValue.InsertRange(1, Enumerable.Range(snodeCount, enodeCount - snodeCount).Select(x => firstNode));
                }

                var listStepValue = new List<ShapeNodeInfo>();
                for (int i = 0; i < StartValue.Count; i++)
                {
                    var sPoints = StartValue[i];
                    var ePoints = EndValue[i];
                    // Per-node offset per frame. Example: start x 10, end x 40, tweenCount 3 gives
                    // 10.
                    double sX = (ePoints.X - sPoints.X) / tweenCount, sY = (ePoints.Y - sPoints.Y) / tweenCount;
                    // The offset keeps the start node's segment and editing types, and these later
                    // decide how Apply rebuilds the path.
                    var step = new ShapeNodeInfo(sX, sY, sPoints.SegmentType, sPoints.EditingType);
                    listStepValue.Add(step);
                }
                StepValue = listStepValue;
            }

            /// <summary>
            /// Needs SetTweenCount to have filled StartValue and StepValue first.
            /// </summary>
            public override List<ShapeNodeInfo> GetTweenValue(int index)
            {
                if (StartValue == null)
                {
                    throw new NullReferenceException($"{nameof(StartValue)} is null.");
                }

                if (StepValue == null)
                {
                    throw new NullReferenceException($"{nameof(StepValue)} is null.");
                }

                var listTweenValue = new List<ShapeNodeInfo>();
                for (int i = 0; i < StartValue.Count; i++)
                {
                    var sPoints = StartValue[i];
                    var mPoints = StepValue[i];
                    // Position is start plus index times the offset. Example: 10 + 2 × 10 = 30,
                    // and index 3 reaches the end value 40.
                    double sX = sPoints.X + (index * mPoints.X), sY = sPoints.Y + (index * mPoints.Y);
                    var step = new ShapeNodeInfo(sX, sY, sPoints.SegmentType, sPoints.EditingType);
                    listTweenValue.Add(step);
                }
                return listTweenValue;
            }

            public override void Apply(ref Shape shape, int index)
            {
                if (!isTweenable)
                {
                    return;
                }

                // The bounds are captured before the shape is deleted so the new freeform can be
                // fitted back into them.
                Rect ruler = shape.GetRect();

                // Gets the Shapes collection of whatever contains the shape through a reflected
                // property read; if it is null, the builder below is null too.
                var shapes = ((object)shape.Parent).GetPropertyValue<Shapes>(nameof(Slide.Shapes));

                List<ShapeNodeInfo> tweenValue = GetTweenValue(index);
                // The first interpolated node is the freeform's starting point.
                var freeformBuilder = shapes?.BuildFreeform(MsoEditingType.msoEditingCorner, (float)tweenValue[0].X, (float)tweenValue[0].Y);

                for (int i = 1; i < tweenValue.Count; i++)
                {
                    var pointInfo = tweenValue[i];

                    // A non-line node starts a curve that uses this node and the next two as its
                    // three points; i += 2 skips the two nodes already used.
                    if (pointInfo.SegmentType != MsoSegmentType.msoSegmentLine)
                    {
                        var sPointInfo = tweenValue[i + 1];
                        var ePointInfo = tweenValue[i + 2];
                        freeformBuilder?.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingCorner, (float)pointInfo.X, (float)pointInfo.Y, (float)sPointInfo.X, (float)sPointInfo.Y, (float)ePointInfo.X, (float)ePointInfo.Y);
                        i += 2;
                    }
                    else
                    {
                        // For a line segment only the first x and y are used, and the other
                        // coordinates are zero.
                        freeformBuilder?.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, (float)pointInfo.X, (float)pointInfo.Y, 0, 0, 0, 0);

                    }
                }

                // The original shape is deleted on every path that reaches here, even when no
                // builder exists.
                shape.Delete();

                if (freeformBuilder == null)
                {
                    return;
                }

                // The caller's reference is replaced through ref with the new freeform.
                shape = freeformBuilder.ConvertToShape();

                shape.RestoreRect(ruler);

            }

        }
    }

}
