/*
 * Base for one tweenable property. It carries the property type and a checked flag that raises
 * PropertyChanged, which the owning TweenGroup watches. Subclasses read both shapes, then compute
 * the step from a count, then write the value for an index onto a shape.
 */
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 补间元素
    /// </summary>
    public abstract class TweenItem : MvxViewModel, ITweenItem
    {
        private bool _isChecked;
        private readonly PropertyType _property;

        public PropertyType Property => _property;

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public abstract void SetTweenShape(Shape startShape, Shape endShape);
        public abstract void SetTweenCount(int tweenCount);
        public abstract void Apply(ref Shape shape, int index);

        protected TweenItem(PropertyType property)
        {
            _property = property;
            // Items start checked, so a new group begins with every property selected.
            _isChecked = true;
        }
    }
}
