/*
 * Tweens a shape colour between two shapes. Each end is captured as a model of float RGB channels
 * plus brightness and tint, with the colour type and theme index. The per-step delta and each
 * intermediate colour come from component-wise arithmetic on these models. When both ends share
 * the same theme colour, only brightness and tint are tweened. Otherwise only the RGB value is
 * written.
 */
using ColorSpaces.Converters;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.ShapeProperties.Shared;
using System;

namespace garriTra.Plugins.Tween.Models
{
    public class TweenColorModel
    {
        private readonly MsoColorType _type;
        private readonly MsoThemeColorSchemeIndex _index;
        private readonly float _red, _green, _blue, _brightness, _tintAndShade;

        public TweenColorModel(MsoColorType type, int index, int rgb, float brightness, float tintAndShade)
        {
            _type = type;
            // Theme indices above 12 are shifted down by 12 before the cast, so 14 becomes 2.
            if (index > 12)
            {
                index -= 12;
            }

            _index = (MsoThemeColorSchemeIndex)index;
            // The packed RGB value is split into channels and stored as floats, so later division
            // keeps fractions.
            var rgbColor = LongConverter.ToRgb(rgb);
            _red = (float)rgbColor.R;
            _green = (float)rgbColor.G;
            _blue = (float)rgbColor.B;
            _brightness = brightness;
            _tintAndShade = tintAndShade;
        }

        /// <summary>
        /// Used for arithmetic results, so Type and Index keep their default values here.
        /// </summary>
        public TweenColorModel(float red, float green, float blue, float brightness, float tintAndShade)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _brightness = brightness;
            _tintAndShade = tintAndShade;
        }

        public MsoColorType Type => _type;
        public MsoThemeColorSchemeIndex Index => _index;

        public float Red => _red;

        public float Green => _green;

        public float Blue => _blue;

        public float Brightness => _brightness;

        public float TintAndShade => _tintAndShade;

        public static TweenColorModel operator+(TweenColorModel a, TweenColorModel b)
        {
            return new TweenColorModel(
                a.Red + b.Red,
                a.Green + b.Green,
                a.Blue + b.Blue,
                a.Brightness + b.Brightness,
                a.TintAndShade + b.TintAndShade);
        }

        public static TweenColorModel operator -(TweenColorModel a, TweenColorModel b)
        {
            return new TweenColorModel(
                a.Red - b.Red,
                a.Green - b.Green,
                a.Blue - b.Blue,
                a.Brightness - b.Brightness,
                a.TintAndShade - b.TintAndShade);
        }

        /// <summary>
        /// Scales every component by the index, including brightness and tint.
        /// </summary>
        public static TweenColorModel operator *(TweenColorModel a, int index)
        {
            return new TweenColorModel(
                a.Red * index,
                a.Green * index,
                a.Blue * index,
                a.Brightness * index,
                a.TintAndShade * index);
        }

        /// <summary>
        /// The int divisor is promoted to float, so the result is float division, not integer
        /// division.
        /// </summary>
        public static TweenColorModel operator /(TweenColorModel a, int index)
        {
            return new TweenColorModel(
                a.Red / index,
                a.Green / index,
                a.Blue / index,
                a.Brightness / index,
                a.TintAndShade / index);
        }
    }

    public abstract class TweenItemWithColor : TweenItem<TweenColorModel, TweenColorModel>
    {
        private bool _isThemeShapeColor;

        protected abstract object GetColorFormat(Shape shape);
        protected TweenItemWithColor(PropertyType property) : base(property)
        {
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            // GetColorFormat returns object, so these members are resolved at runtime on whatever
            // format object the subclass returns.
            dynamic startFormat = GetColorFormat(startShape);
            dynamic endFormat = GetColorFormat(endShape);
            StartValue = new TweenColorModel((MsoColorType)startFormat.Type, (int)startFormat.ObjectThemeColor, (int)startFormat.RGB, (float)startFormat.Brightness, (float)startFormat.TintAndShade);
            EndValue = new TweenColorModel((MsoColorType)endFormat.Type, (int)endFormat.ObjectThemeColor, (int)endFormat.RGB, (float)endFormat.Brightness, (float)endFormat.TintAndShade);
            // True only when both ends are scheme colours with the same theme index.
            _isThemeShapeColor = StartValue.Type == MsoColorType.msoColorTypeScheme && EndValue.Type == MsoColorType.msoColorTypeScheme && StartValue.Index == EndValue.Index;
        }

        public override void SetTweenCount(int tweenCount)
        {
            // Example: red going from 0 to 200 with tweenCount 4 gives a red step of 50.
            StepValue = (EndValue - StartValue) / tweenCount;
        }

        public override TweenColorModel GetTweenValue(int index)
        {
            // Continuing the example, index 2 gives a red value of 0 + 50 × 2 = 100.
            return StartValue + StepValue * index;
        }

        public override void Apply(ref Shape shape, int index)
        {
            dynamic colorFormat = GetColorFormat(shape);
            var colorValue = GetTweenValue(index);

            // For a shared theme colour, the theme slot is kept and only brightness and tint
            // change.
            if (_isThemeShapeColor)
            {
                colorFormat.Brightness = colorValue.Brightness;
                colorFormat.TintAndShade = colorValue.TintAndShade;
                return;
            }

            // The byte casts drop fractions, so a red of 127.5 is written as 127.
            var colorLong = LongConverter.ToLong(new ColorSpaces.Rgb(
                (byte)colorValue.Red,
                (byte)colorValue.Green,
                (byte)colorValue.Blue));
            colorFormat.RGB = colorLong;
        }
    }
}
