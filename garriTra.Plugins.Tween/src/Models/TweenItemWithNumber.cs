/*
 * Tweens one numeric property linearly. The step is (end − start) / count, and the value at an
 * index is start + index × step, cast to float. For example, 10 to 30 over 4 steps gives a step of
 * 5, so index 2 yields 20.
 */
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItemWithNumber : TweenItem<double, float>
    {
        protected TweenItemWithNumber(PropertyType property) : base(property)
        {
        }

        public override void SetTweenCount(int tweenCount)
        {
            StepValue = (EndValue - StartValue) / tweenCount;
        }

        public override float GetTweenValue(int index)
        {
            return (float)(StartValue + index * StepValue);
        }
    }
}
