/*
 * One tweened property with a check flag, start and end shapes, a step count and an index-based
 * Apply; the generic form adds start, end and step values.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Tween.Models
{
    public interface ITweenItem
    {
        PropertyType Property { get; }

        bool IsChecked { get; set; }

        void SetTweenShape(Shape startShape, Shape endShape);

        void SetTweenCount(int tweenCount);

        void Apply(ref Shape shape, int index);
    }

    /// <summary>
    /// Both type parameters are out, so the interface is covariant in them for reference types.
    /// </summary>
    public interface ITweenItem<out TIn, out TOut>: ITweenItem
    {
        TIn StartValue { get; }

        TIn EndValue { get; }

        TIn StepValue { get; }

        TOut GetTweenValue(int index);
    }
}
