/*
 * Tweens a shape's 3-D format between a start shape and an end shape. The group is enabled only
 * when ThreeD is visible on both shapes, and exceptions from reading ThreeD propagate to the
 * caller. Its five items cover the top bevel, the bottom bevel, extrusion depth, contour width
 * with contour and extrusion color, and light angle with field of view. Items that move two or
 * three properties at once keep their own start, end and step fields instead of the single generic
 * value. All items still follow the order SetTweenShape, then GenerateStepValue, then
 * SetTweenValue.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ColorSpaces = garriTra.Models.ColorSpaces;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDFormatTweenGroup : TweenGroup
    {
        public ThreeDFormatTweenGroup()
        {
            Name = Properties.Resources.Tween_3D;
            Index = 8;
            TweenItems = new List<ITweenItem>
            {
                new Top {Name = Properties.Resources.Tween_3DTop, IsChecked = true, Index = 0},
                new Bottom {Name = Properties.Resources.Tween_3DBottom, IsChecked = true, Index = 1},
                new Depth {Name = Properties.Resources.Tween_3DDepth, IsChecked = true, Index = 2},
                new Contour {Name = Properties.Resources.Tween_3DContour, IsChecked = true, Index = 3},
                new LightAngle {Name = Properties.Resources.Tween_3DLightAngle, IsChecked = true, Index = 4},
            };
        }

        public override sealed List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);

            // Both shapes must report msoTrue. Any other tri-state value, including mixed,
            // disables the group.
            IsEnabled = startShape.ThreeD.Visible == MsoTriState.msoTrue &&
                        endShape.ThreeD.Visible == MsoTriState.msoTrue;
        }

        #region Nested type: Bottom

        /// <summary>
        /// Tweens the bottom bevel's inset and depth as two independent linear series held in
        /// private fields, because two values move together.
        /// </summary>
        private class Bottom : TweenItem<float>
        {
            private float _endBottomDepth;
            private float _endBottomInset;
            private float _startBottomDepth;
            private float _startBottomInset;
            private float _stepBottomDepth;
            private float _stepBottomInset;

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);

                _startBottomInset = startShape.ThreeD.BevelBottomInset;
                _startBottomDepth = startShape.ThreeD.BevelBottomDepth;
                _endBottomInset = endShape.ThreeD.BevelBottomInset;
                _endBottomDepth = endShape.ThreeD.BevelBottomDepth;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // For example, an inset going from 0 to 12 with tweenNum 3 steps by 4. The depth
                // is stepped separately from its own start and end.
                _stepBottomInset = (_endBottomInset - _startBottomInset) / tweenNum;
                _stepBottomDepth = (_endBottomDepth - _startBottomDepth) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 restores both start values, and index tweenNum reaches both end values
                // up to float rounding.
                shape.ThreeD.BevelBottomInset = _startBottomInset + index * _stepBottomInset;
                shape.ThreeD.BevelBottomDepth = _startBottomDepth + index * _stepBottomDepth;
            }
        }

        #endregion

        #region Nested type: Contour

        /// <summary>
        /// Interpolates contour width as a float, and contour and extrusion colors channel by
        /// channel as byte RGB triples.
        /// </summary>
        private class Contour : TweenItem<float>
        {
            private ColorSpaces.IRgb _endContourColor;
            private float _endContourWidth;
            private ColorSpaces.IRgb _endExtrusionColor;
            private ColorSpaces.IRgb _startContourColor;
            private float _startContourWidth;
            private ColorSpaces.IRgb _startExtrusionColor;
            private ColorSpaces.IRgb _stepContourColor;
            private float _stepContourWidth;
            private ColorSpaces.IRgb _stepExtrusionColor;

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                _startContourWidth = startShape.ThreeD.ContourWidth;
                _endContourWidth = endShape.ThreeD.ContourWidth;
                // ColorSpaceLong wraps the packed RGB integer, and ToRgb splits it into R, G and B
                // so each channel can be stepped separately.
                _startContourColor = new ColorSpaces.ColorSpaceLong(startShape.ThreeD.ContourColor.RGB).ToRgb();
                _endContourColor = new ColorSpaces.ColorSpaceLong(endShape.ThreeD.ContourColor.RGB).ToRgb();
                _startExtrusionColor = new ColorSpaces.ColorSpaceLong(startShape.ThreeD.ExtrusionColor.RGB).ToRgb();
                _endExtrusionColor = new ColorSpaces.ColorSpaceLong(endShape.ThreeD.ExtrusionColor.RGB).ToRgb();
            }

            public override void GenerateStepValue(int tweenNum)
            {
                _stepContourWidth = (_endContourWidth - _startContourWidth) / tweenNum;
                // Color steps come from the integer division in RgbAverage. A channel rising by 10
                // over 4 frames steps by 2 and reaches start plus 8 at the last index.
                _stepContourColor = RgbAverage(_endContourColor, _startContourColor, tweenNum);
                _stepExtrusionColor = RgbAverage(_endExtrusionColor, _startExtrusionColor, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.ContourWidth = _startContourWidth + index * _stepContourWidth;
                shape.ThreeD.ContourColor.RGB = RgbTween(_startContourColor, _stepContourColor, index);
                // Extrusion color is written only when the target shape's extrusion color type is
                // not automatic. Otherwise the shape keeps its automatic extrusion coloring.
                if (shape.ThreeD.ExtrusionColorType != MsoExtrusionColorType.msoExtrusionColorAutomatic)
                {
                    shape.ThreeD.ExtrusionColor.RGB = RgbTween(_startExtrusionColor, _stepExtrusionColor, index);
                }
            }
        }

        #endregion

        #region Nested type: Depth

        /// <summary>
        /// Tweens extrusion depth through the generic StartValue, EndValue and StepValue fields.
        /// </summary>
        private class Depth : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.Depth;
                EndValue = endShape.ThreeD.Depth;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // For example, depth 0 to 36 with tweenNum 6 gives a step of 6 per frame.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.Depth = StartValue + index * StepValue;
            }
        }

        #endregion

        #region Nested type: LightAngle

        /// <summary>
        /// Keeps the light angle in the generic value fields and the field of view in its own
        /// fields. Both are stepped over the same frame count.
        /// </summary>
        private class LightAngle : TweenItem<float>
        {
            private float _endFieldOfView;
            private float _startFieldOfView;
            private float _stepFieldOfView;

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.LightAngle;
                EndValue = endShape.ThreeD.LightAngle;
                _startFieldOfView = startShape.ThreeD.FieldOfView;
                _endFieldOfView = endShape.ThreeD.FieldOfView;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
                _stepFieldOfView = (_endFieldOfView - _startFieldOfView) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Light angle and field of view are written together, so both move in step on
                // every frame.
                shape.ThreeD.LightAngle = StartValue + index * StepValue;
                shape.ThreeD.FieldOfView = _startFieldOfView + index * _stepFieldOfView;
            }
        }

        #endregion

        #region Nested type: Top

        /// <summary>
        /// Tweens the top bevel's inset and depth, mirroring Bottom but on the BevelTop properties.
        /// </summary>
        private class Top : TweenItem<float>
        {
            private float _endTopDepth;
            private float _endTopInset;
            private float _startTopDepth;
            private float _startTopInset;
            private float _stepTopDepth;
            private float _stepTopInset;

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);

                _startTopInset = startShape.ThreeD.BevelTopInset;
                _startTopDepth = startShape.ThreeD.BevelTopDepth;
                _endTopInset = endShape.ThreeD.BevelTopInset;
                _endTopDepth = endShape.ThreeD.BevelTopDepth;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Each of the two deltas is divided by the same tweenNum, so inset and depth
                // finish on the same frame.
                _stepTopInset = (_endTopInset - _startTopInset) / tweenNum;
                _stepTopDepth = (_endTopDepth - _startTopDepth) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.BevelTopInset = _startTopInset + index * _stepTopInset;
                shape.ThreeD.BevelTopDepth = _startTopDepth + index * _stepTopDepth;
            }
        }

        #endregion
    }
}
