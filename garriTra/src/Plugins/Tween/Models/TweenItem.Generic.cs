/*
 * Holds a start, end and per-step value of the input type for a tween item whose result for a step
 * index has the output type; derived types set all three and compute GetTweenValue.
 */
using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItem<TIn, TOut> : TweenItem, ITweenItem<TIn, TOut>
    {
        private TIn _startValue;
        private TIn _endValue;
        private TIn _stepValue;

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

        public abstract TOut GetTweenValue(int index);
    }
}
