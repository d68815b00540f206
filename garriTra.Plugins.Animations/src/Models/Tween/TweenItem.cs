/*
 * Base class for an item that interpolates a value of type T between a start shape and an end
 * shape. SetTweenShape stores both shapes for subclasses, which fill StartValue and EndValue,
 * derive StepValue in GenerateStepValue, and apply the step for a given index to a shape in
 * SetTweenValue. Name, IsChecked and Index raise a property-changed notification only when the
 * value actually changes.
 */
namespace garriTra.Plugins.Animations.Models.Tween
{
    using System;
    using GalaSoft.MvvmLight;
    using Microsoft.Office.Interop.PowerPoint;
    public abstract class TweenItem<T>:ObservableObject,ITweenItem
    {
        protected Shape StartShape;
        protected Shape EndShape;

        public T StartValue { get; protected set; }
        public T EndValue { get; protected set; }
        public T StepValue { get; protected set; }

        public virtual void SetTweenShape(Shape startShape, Shape endShape)
        {
            StartShape = startShape;
            EndShape = endShape;
        }

        public abstract void GenerateStepValue(int tweenNum);
        public abstract void SetTweenValue(Shape shape, int index);

        /// <summary>
        /// Per-channel step: the difference from start to end is divided by num and cast to byte.
        /// RgbTween then adds i such steps to the start channel and casts the sum back to byte.
        /// </summary>
        protected garriTra.Helpers.ColorHelper.Rgb RgbAverage(garriTra.Helpers.ColorHelper.Rgb endRgb, garriTra.Helpers.ColorHelper.Rgb startRgb, int num)
        {
            var stepR = (endRgb.Red - startRgb.Red) / num;
            var stepG = (endRgb.Green - startRgb.Green) / num;
            var stepB = (endRgb.Blue - startRgb.Blue) / num;
            return new garriTra.Helpers.ColorHelper.Rgb((byte)stepR, (byte)stepG, (byte)stepB);
        }

        protected int RgbTween(garriTra.Helpers.ColorHelper.Rgb startRgb, garriTra.Helpers.ColorHelper.Rgb stepRgb, int i)
        {
            var r = startRgb.Red + stepRgb.Red * i;
            var g = startRgb.Green + stepRgb.Green * i;
            var b = startRgb.Blue + stepRgb.Blue * i;

            var rgb = new garriTra.Helpers.ColorHelper.Rgb((byte)r, (byte)g, (byte)b);

            return rgb.ToLong();
        }

        #region Property

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Comparing first means that assigning the same value raises no notification.
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        private bool? _isChecked;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Null counts as a third value here, so each change among null, true and false
                // notifies.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    RaisePropertyChanged(nameof(IsChecked));
                }
            }
        }

        private int _index;
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    RaisePropertyChanged(nameof(Index));
                }
            }
        }
        #endregion

    }
}
