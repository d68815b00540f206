/*
 * Generic base for one tweenable property. It stores the start and end shapes plus typed start,
 * end and step values, and exposes Name, IsChecked and Index as observable properties for binding.
 * Computing steps and writing values onto shapes is left to subclasses. Two helpers let subclasses
 * step RGB colors one channel at a time.
 */
using System;
using GalaSoft.MvvmLight;
using Microsoft.Office.Interop.PowerPoint;
using ColorSpaces = garriTra.Models.ColorSpaces;

namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItem<T> : ObservableObject, ITweenItem
    {
        private int _index;
        private bool? _isChecked;
        private string _name;
        /// <summary>
        /// Set by SetTweenShape. Subclasses read these later, for example to compare autoshape
        /// types.
        /// </summary>
        protected Shape EndShape;
        protected Shape StartShape;

        public T StartValue { get; protected set; }
        public T EndValue { get; protected set; }
        public T StepValue { get; protected set; }

        #region ITweenItem Members

        public string Name
        {
            get { return _name; }
            set
            {
                // The setter returns early on an unchanged value, so PropertyChanged fires only on
                // a real change. The IsChecked and Index setters below behave the same way.
                if (_name == value)
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public int Index
        {
            get { return _index; }
            set
            {
                if (_index == value)
                {
                    return;
                }
                _index = value;
                RaisePropertyChanged("Index");
            }
        }

        /// <summary>
        /// Overrides call this first so that EndShape and StartShape hold the shapes before their
        /// own reads.
        /// </summary>
        public virtual void SetTweenShape(Shape startShape, Shape endShape)
        {
            StartShape = startShape;
            EndShape = endShape;
        }

        public abstract void GenerateStepValue(int tweenNum);

        public abstract void SetTweenValue(Shape shape, int index);

        #endregion

        /// <summary>
        /// Per-channel step: the integer difference divided by num, truncated toward zero and cast
        /// to Byte. For example, R going from 100 to 200 with num 4 gives 25.
        /// </summary>
        protected ColorSpaces.IRgb RgbAverage(ColorSpaces.IRgb endRgb, ColorSpaces.IRgb startRgb, int num)
        {
            var r = (endRgb.R - startRgb.R)/num;
            var g = (endRgb.G - startRgb.G)/num;
            var b = (endRgb.B - startRgb.B)/num;
            return new ColorSpaces.Rgb((Byte) r, (Byte) g, (Byte) b);
        }

        /// <summary>
        /// Rebuilds the color for frame i as start plus i times step in each channel, casts each
        /// channel to Byte, and packs the result into the integer form the shape's RGB property
        /// takes. With start R 100, step 25 and i 2, the channel is 150.
        /// </summary>
        protected int RgbTween(ColorSpaces.IRgb startRgb, ColorSpaces.IRgb stepRgb, int i)
        {
            var sr = startRgb.R + stepRgb.R*i;
            var sg = startRgb.G + stepRgb.G*i;
            var sb = startRgb.B + stepRgb.B*i;
            return (int) new ColorSpaces.Rgb((Byte) sr, (Byte) sg, (Byte) sb).To<ColorSpaces.ColorSpaceLong>().Value;
        }
    }
}
