/*
 * Interpolates a shape colour between two shapes for tweening. TweenColorModel holds a colour's
 * type, theme index, RGB components, brightness and tint/shade, and supports component-wise
 * arithmetic. TweenItemWithColor reads the start and end colours through a colour format supplied
 * by a subclass. It then computes a per-step delta and writes each intermediate colour back,
 * either as brightness and tint/shade or as a packed RGB value. Calls must go SetTweenShape, then
 * SetTweenCount, then GetTweenValue or Apply.
 */
using System;
using ColorSpaces;
using ColorSpaces.Converters;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Tween.Models
{
    public class TweenColorModel
    {
        public TweenColorModel(MsoColorType type, int index, int rgb, float brightness, float tintAndShade)
        {
            Type = type;
            // Indexes above 12 are shifted down by 12 before the cast, so an index of 14 is stored
            // as 2.
            if (index > 12) index -= 12;
            Index = (MsoThemeColorSchemeIndex) index;
            // Splits the packed integer into separate red, green and blue components so that each
            // channel can be interpolated on its own.
            IRgb color = LongConverter.ToRgb(rgb);
            Red = (float) color.R;
            Green = (float) color.G;
            Blue = (float) color.B;
            Brightness = brightness;
            TintAndShade = tintAndShade;
        }

        /// <summary>
        /// Leaves Type and Index at their default values, so results of the arithmetic operators
        /// carry no colour type or theme index.
        /// </summary>
        public TweenColorModel(float red, float green, float blue, float brightness, float tintAndShade)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Brightness = brightness;
            TintAndShade = tintAndShade;
        }

        public MsoColorType Type { get; }
        public MsoThemeColorSchemeIndex Index { get; }
        public float Red { get; }
        public float Green { get; }
        public float Blue { get; }
        public float Brightness { get; }
        public float TintAndShade { get; }

        public static TweenColorModel operator +(TweenColorModel a, TweenColorModel b)
        {
            return new TweenColorModel(
                a.Red + b.Red,
                a.Green + b.Green,
                a.Blue + b.Blue,
                a.Brightness + b.Brightness,
                a.TintAndShade + b.TintAndShade
            );
        }

        public static TweenColorModel operator -(TweenColorModel a, TweenColorModel b)
        {
            return new TweenColorModel(
                a.Red - b.Red,
                a.Green - b.Green,
                a.Blue - b.Blue,
                a.Brightness - b.Brightness,
                a.TintAndShade - b.TintAndShade
            );
        }

        public static TweenColorModel operator *(TweenColorModel a, int index)
        {
            return new TweenColorModel(
                a.Red * index,
                a.Green * index,
                a.Blue * index,
                a.Brightness * index,
                a.TintAndShade * index
            );
        }

        /// <summary>
        /// Dividing a float by an int is float division, so a divisor of zero yields infinity or
        /// NaN instead of throwing.
        /// </summary>
        public static TweenColorModel operator /(TweenColorModel a, int index)
        {
            return new TweenColorModel(
                a.Red / index,
                a.Green / index,
                a.Blue / index,
                a.Brightness / index,
                a.TintAndShade / index
            );
        }
    }

    public abstract class TweenItemWithColor : TweenItem<TweenColorModel, TweenColorModel>
    {
        private bool _isNotColorSchemeIndex;

        protected TweenItemWithColor(PropertyType property) : base(property) {}

        /// <summary>
        /// Returns a dynamic object whose Type, ObjectThemeColor, RGB, Brightness and TintAndShade
        /// members are resolved only at run time.
        /// </summary>
        protected abstract dynamic GetColorFormat(Shape shape);

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            if (startShape == null) throw new NullReferenceException(nameof(startShape));
            if (endShape == null) throw new NullReferenceException(nameof(endShape));
            var startFormat = GetColorFormat(startShape);
            var endFormat = GetColorFormat(endShape);
            StartValue = new TweenColorModel((MsoColorType) startFormat.Type, (int) startFormat.ObjectThemeColor, (int) startFormat.RGB, (float) startFormat.Brightness, (float) startFormat.TintAndShade);
            EndValue = new TweenColorModel((MsoColorType) endFormat.Type, (int) endFormat.ObjectThemeColor, (int) endFormat.RGB, (float) endFormat.Brightness, (float) endFormat.TintAndShade);
            // True only when both ends are scheme colours with the same theme index; Apply then
            // tweens only brightness and tint/shade and keeps the theme colour.
            _isNotColorSchemeIndex = StartValue.Type == MsoColorType.msoColorTypeScheme &&
                                     EndValue.Type == MsoColorType.msoColorTypeScheme &&
                                     StartValue.Index == EndValue.Index;
        }

        public override void SetTweenCount(int tweenCount)
        {
            if (StartValue == null) throw new NullReferenceException(nameof(StartValue));
            if (EndValue == null) throw new NullReferenceException(nameof(EndValue));
            // For example, a start Red of 0, an end Red of 200 and a tweenCount of 10 give a step
            // Red of 20.
            StepValue = (EndValue - StartValue) / tweenCount;
        }

        public override TweenColorModel GetTweenValue(int index)
        {
            if (StartValue == null) throw new NullReferenceException(nameof(StartValue));
            if (StepValue == null) throw new NullReferenceException(nameof(StepValue));
            // With the step above, an index of 3 gives a Red of 0 + 20 * 3 = 60.
            return StartValue + StepValue * index;
        }

        public override void Apply(ref Shape shape, int index)
        {
            var color = GetColorFormat(shape);
            var result = GetTweenValue(index);
            if (_isNotColorSchemeIndex)
            {
                color.Brightness = result.Brightness;
                color.TintAndShade = result.TintAndShade;
            }
            else
            {
                // The byte casts truncate fractions, so a Red of 59.9 is written as 59.
                int rgb = LongConverter.ToLong(new Rgb(
                    (byte)result.Red,
                    (byte)result.Green,
                    (byte)result.Blue
                ));
                color.RGB = rgb;
            }
        }
    }
}
