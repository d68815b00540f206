/*
 * Typed base for a tween item that keeps start, end and step values of type TIn. Subclasses turn
 * these into an output value of type TOut for a given index.
 */
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItem<TIn, TOut> : TweenItem, ITweenItem<TIn, TOut>
    {
        /// <summary>
        /// These values are set only by subclasses and raise no change notification, unlike
        /// IsChecked.
        /// </summary>
        private TIn _startValue, _endValue, _stepValue;

        public abstract TOut GetTweenValue(int index);

        protected TweenItem(PropertyType property) : base(property)
        {
        }


        public TIn StartValue
        {
            get => _startValue;
            protected set => _startValue = value;
        }

        public TIn EndValue
        {
            get => _endValue;
            protected set => _endValue = value;
        }

        public TIn StepValue
        {
            get => _stepValue;
            protected set => _stepValue = value;
        }
    }
}
