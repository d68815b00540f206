/*
 * Base for one tweened shape property: it stores which property it covers and a checked flag that
 * starts true and notifies on change; derived types read the two shapes, compute steps for a count
 * and write one step onto a shape.
 */
using MvvmCross.ViewModels;
using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenItem : MvxNotifyPropertyChanged, ITweenItem
    {
        private bool _isChecked;
        private readonly PropertyType _property;

        protected TweenItem(PropertyType property)
        {
            _property = property;
            _isChecked = true;
        }


        public PropertyType Property => _property;

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }


        public abstract void SetTweenShape(Shape startShape, Shape endShape);

        public abstract void SetTweenCount(int tweenCount);

        public abstract void Apply(ref Shape shape, int index);
    }
}
