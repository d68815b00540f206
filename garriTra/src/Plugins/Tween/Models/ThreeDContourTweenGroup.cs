/*
 * Tweens a shape's 3-D contour, its colour and its numeric width, between a start shape and an end
 * shape. The group is enabled only when both shapes have visible 3-D formatting. The width item
 * interpolates a number through StartValue, EndValue and GetTweenValue. The colour item only
 * supplies the contour ColorFormat and leaves colour handling to TweenItemWithColor.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDContourTweenGroup : TweenGroup
    {
        public ThreeDContourTweenGroup() : base(GroupType.ThreeDContour)
        {
            // Despite the trailing comma, Children holds exactly two items, colour first and then
            // width.
            Children = new System.Collections.ObjectModel.ObservableCollection<ITweenItem>(
                new List<ITweenItem>()
                {
                    new ContourColor()
                    ,new ContourWidth()
                    , });
        }

        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            bool result;
            try
            {
                // If reading ThreeD on either shape throws, including for a null shape, the catch
                // below turns it into false.
                result = startShape.ThreeD.Visible == MsoTriState.msoTrue
                    && endShape.ThreeD.Visible == MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }



        public class ContourWidth : TweenItemWithNumber
        {
            public ContourWidth() : base(PropertyType.ThreeDContourWidth)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException("start shape");
                }
                if (endShape == null)
                {
                    throw new NullReferenceException("end shape");
                }
                // Contour width from both shapes, stored as float; a start of 2 and an end of 8
                // give StartValue 2 and EndValue 8.
                StartValue = (float)startShape.ThreeD.ContourWidth;
                EndValue = (float)endShape.ThreeD.ContourWidth;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.ContourWidth = GetTweenValue(index);
            }
        }

        public class ContourColor : TweenItemWithColor
        {
            public ContourColor() : base(PropertyType.ThreeDContourColor)
            {
            }

            /// <summary>
            /// Returns the contour's ColorFormat as a plain object; TweenItemWithColor decides how
            /// that object is read or written.
            /// </summary>
            protected override object GetColorFormat(Shape shape)
            {
                return shape.ThreeD.ContourColor;
            }
        }
    }
}
