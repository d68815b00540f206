/*
 * Interpolates bevels, extrusion depth, contour, light angle and field of view between a start
 * shape and an end shape. Items that tween a single value use the inherited StartValue, EndValue
 * and StepValue. Items that tween several values keep private start, end and step fields instead.
 * Those fields are filled in the same three phases: read from both shapes in SetTweenShape,
 * divided by tweenNum in GenerateStepValue, and written as start plus index times step in
 * SetTweenValue. The group is enabled only when the ThreeD format of both shapes is visible.
 */
using System.Collections.Generic;
using garriTra.Helpers;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 三维格式（三维旋转）补间组
    /// </summary>
    public class ThreeDFormatTweenGroup : TweenGroup
    {
        /// <summary>
        /// 三维顶部棱台
        /// </summary>
        private class Top : TweenItem<float>
        {
            /// <summary>
            /// The top bevel tweens inset and depth together, so this item keeps its own start, end
            /// and step pairs and leaves the inherited StartValue and StepValue unused.
            /// </summary>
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
                // Inset and depth each get their own step. For example, inset 0 to 6 and depth 0
                // to 3 over 3 frames give steps of 2 and 1.
                _stepTopInset = (_endTopInset - _startTopInset) / tweenNum;
                _stepTopDepth = (_endTopDepth - _startTopDepth) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Both bevel values are written in this one call, so unchecking the item freezes
                // inset and depth together.
                shape.ThreeD.BevelTopInset = _startTopInset + index * _stepTopInset;
                shape.ThreeD.BevelTopDepth = _startTopDepth + index * _stepTopDepth;
            }
        }

        /// <summary>
        /// 三维底部棱台
        /// </summary>
        private class Bottom : TweenItem<float>
        {
            /// <summary>
            /// These six fields do for the bottom bevel what Top's fields do for the top bevel:
            /// start, end and step for inset and depth.
            /// </summary>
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
                _stepBottomInset = (_endBottomInset - _startBottomInset) / tweenNum;
                _stepBottomDepth = (_endBottomDepth - _startBottomDepth) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 restores the start bevel and index tweenNum reaches the end bevel, as
                // with the top bevel.
                shape.ThreeD.BevelBottomInset = _startBottomInset + index * _stepBottomInset;
                shape.ThreeD.BevelBottomDepth = _startBottomDepth + index * _stepBottomDepth;
            }
        }

        /// <summary>
        /// 三维深度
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
                // A depth going from 0 to 20 over 4 frames steps by 5, so index 3 writes 15.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.Depth = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 三维轮廓
        /// </summary>
        private class Contour : TweenItem<float>
        {
            /// <summary>
            /// Contour tweens one width and two colors. The colors are held as ColorHelper.Rgb
            /// values and stepped with RgbAverage, while the width uses plain float division.
            /// </summary>
            private ColorHelper.Rgb _endContourColor;
            private float _endContourWidth;
            private ColorHelper.Rgb _endExtrusionColor;
            private ColorHelper.Rgb _startContourColor;
            private float _startContourWidth;
            private ColorHelper.Rgb _startExtrusionColor;
            private ColorHelper.Rgb _stepContourColor;
            private float _stepContourWidth;
            private ColorHelper.Rgb _stepExtrusionColor;

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                _startContourWidth = startShape.ThreeD.ContourWidth;
                _endContourWidth = endShape.ThreeD.ContourWidth;
                _startContourColor = ColorHelper.Rgb.FromLong(startShape.ThreeD.ContourColor.RGB);
                _endContourColor = ColorHelper.Rgb.FromLong(endShape.ThreeD.ContourColor.RGB);
                // Extrusion colors are read here whatever the extrusion color type is. The type is
                // checked only when writing.
                _startExtrusionColor = ColorHelper.Rgb.FromLong(startShape.ThreeD.ExtrusionColor.RGB);
                _endExtrusionColor = ColorHelper.Rgb.FromLong(endShape.ThreeD.ExtrusionColor.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                _stepContourWidth = (_endContourWidth - _startContourWidth) / tweenNum;
                _stepContourColor = RgbAverage(_endContourColor, _startContourColor, tweenNum);
                _stepExtrusionColor = RgbAverage(_endExtrusionColor, _startExtrusionColor, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.ContourWidth = _startContourWidth + index * _stepContourWidth;
                shape.ThreeD.ContourColor.RGB = RgbTween(_startContourColor, _stepContourColor, index);
                // The extrusion color is written only when the target shape's extrusion color type
                // is not automatic. The contour width and color are written in every case.
                if (shape.ThreeD.ExtrusionColorType != MsoExtrusionColorType.msoExtrusionColorAutomatic)
                {
                    shape.ThreeD.ExtrusionColor.RGB = RgbTween(_startExtrusionColor, _stepExtrusionColor, index);
                }
            }
        }

        /// <summary>
        /// 三维光线角度
        /// </summary>
        private class LightAngle : TweenItem<float>
        {
            private float _endFieldOfView;
            private float _startFieldOfView;
            private float _stepFieldOfView;

            /// <summary>
            /// The light angle uses the inherited fields and the field of view uses private fields,
            /// so both move by the same frame index.
            /// </summary>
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
                // A field of view going from 0 to 45 over 3 frames steps by 15, while a light
                // angle going from 0 to 90 over the same frames steps by 30.
                _stepFieldOfView = (_endFieldOfView - _startFieldOfView) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.LightAngle = StartValue + index * StepValue;
                shape.ThreeD.FieldOfView = _startFieldOfView + index * _stepFieldOfView;
            }
        }

        /// <summary>
        /// All five items are checked by default, and their Index values give their order within
        /// this group.
        /// </summary>
        public sealed override List<ITweenItem> TweenItems { get; set; }

        public ThreeDFormatTweenGroup()
        {
            Name = Resources.Tween_3D;
            // Index 8 sorts this group after blur (7) when groups are ordered by Index.
            Index = 8;
            TweenItems = new List<ITweenItem>
            {
                new Top
                {
                    Name = Resources.Tween_3DTop,
                    IsChecked = true,
                    Index = 0
                },
                new Bottom
                {
                    Name = Resources.Tween_3DBottom,
                    IsChecked = true,
                    Index = 1
                },
                new Depth
                {
                    Name = Resources.Tween_3DDepth,
                    IsChecked = true,
                    Index = 2
                },
                new Contour
                {
                    Name = Resources.Tween_3DContour,
                    IsChecked = true,
                    Index = 3
                },
                new LightAngle
                {
                    Name = Resources.Tween_3DLightAngle,
                    IsChecked = true,
                    Index = 4
                }
            };
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Both ThreeD formats must report msoTrue. There is no try, so a failure here or
            // during item loading in the IsEnabled setter propagates to the caller.
            IsEnabled = startShape.ThreeD.Visible == MsoTriState.msoTrue &&
                        endShape.ThreeD.Visible == MsoTriState.msoTrue;
        }
    }
}
