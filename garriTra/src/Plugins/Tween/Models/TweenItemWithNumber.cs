/*
 * Interpolates a number linearly between a start and an end value.
 */
namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItemWithNumber : TweenItem<double, float>
    {
        protected TweenItemWithNumber(PropertyType property) : base(property)
        {
        }

        public override void SetTweenCount(int tweenCount)
        {
            // For start 0, end 10 and count 4, the step is 2.5, so index 2 gives 5.
            StepValue = (EndValue - StartValue) / tweenCount;
        }


        public override float GetTweenValue(int index)
        {
            return (float)(StartValue + index * StepValue);
        }
    }
}
